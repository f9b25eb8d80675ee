// Plain stand-ins for the services the game calls, not rebuilt: Unity Ads
// (UnityEngine.Advertisements), GameAnalytics (GameAnalyticsSDK) and the camera shake asset
// (EZCameraShake). Each writes its call to the player's log and does nothing else.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// An ad is always ready here.
        /// </summary>
        public static bool IsReady()
        {
            Debug.Log("Advertisement.IsReady");
            return true;
        }

        public static void Show()
        {
            Debug.Log("Advertisement.Show");
        }
    }
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics.Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics.NewProgressionEvent " + progressionStatus + " " + progression01 + " " + score);
        }
    }
}

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        void Awake()
        {
            Instance = this;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Debug.Log("CameraShaker.ShakeOnce " + magnitude + " " + roughness);
        }
    }
}
