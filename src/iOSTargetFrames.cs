/*
 * Asks the engine to render at 60 frames per second from startup.
 */
using UnityEngine;

public class iOSTargetFrames : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
        
    }

}
