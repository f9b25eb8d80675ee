/*
 * Puts the newly collected diamonds into GameController's lerping counter and stores the previous
 * plus the new diamonds in its sum.
 */
using UnityEngine;

public class AddDiamondsEvent : MonoBehaviour
{
    public void AddCurrentAndPreviousDiamonds()
    {
        GameController.currentCollectedDiamondsLerpingInt = GameController.currentCollectedDiamonds;
        GameController.sum = GameController.previousDiamonds + GameController.currentCollectedDiamonds;
    }
}
