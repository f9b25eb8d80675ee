// Stand-in for the Unity engine's UI, scene and event-system parts (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.EventSystems): only what the scripts and the start call.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Scrollbar : Behaviour
    {
        float position;

        /// <summary>
        /// Stays within 0..1.
        /// </summary>
        public float value { get => position; set => position = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Drops the scene's objects and builds the scene of that index from the start's builder.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only so that MovementButtonController's using resolves; nothing calls it.
    /// </summary>
    public class EventSystem : Behaviour
    {
    }
}
