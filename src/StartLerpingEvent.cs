/*
 * Sets GameController's startLerping flag to true; nothing in this class clears it again.
 */
using UnityEngine;

public class StartLerpingEvent : MonoBehaviour
{
    public void StartLerpingCoinsEvent()
    {
        GameController.startLerping = true;
    }
}
