// Stand-in for the Unity engine (UnityEngine), not the engine: only the members that the scripts in
// src/, the start in example/ and the tests call. It keeps the loaded scene's objects and runs their
// life cycle as the start drives it, frame by frame; what the phone would show, play or do is
// written to standard error, the player's log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player loop: scene builders registered by the start, the loaded scene's objects, and the
    /// frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static void Register(int sceneBuildIndex, Action builder)
        {
            builders[sceneBuildIndex] = builder;
        }

        /// <summary>
        /// Takes an object out of the scene: a prefab has no Awake, Start or Update of its own.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            scene.Remove(gameObject);
            return gameObject;
        }

        /// <summary>
        /// Unlike Unity, where LoadScene completes on the next frame, this load is immediate: the
        /// old objects are gone and the new scene is built and awake before LoadScene returns.
        /// </summary>
        internal static void Load(int sceneBuildIndex)
        {
            scene.Clear();
            builders[sceneBuildIndex]();
            foreach (GameObject gameObject in scene.ToArray())
            {
                // Awake runs for every object built, active or not; Unity defers Awake on an
                // inactive object until it is first activated.
                gameObject.Wake();
            }
        }

        /// <summary>
        /// Starts what has not started, updates every active behaviour, then moves the bodies.
        /// </summary>
        public static void Frame()
        {
            GameObject[] objects = scene.ToArray();
            foreach (MonoBehaviour behaviour in Behaviours(objects).Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours(objects))
            {
                behaviour.Call("Update");
            }
            foreach (Rigidbody2D body in objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                // Bodies move only by their velocity, with no gravity, drag or collisions as a
                // dynamic Unity Rigidbody2D would have, and once per rendered frame rather than at
                // the fixed physics step.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] objects)
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled);
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies an object with its components into the scene; a component's copy comes with a
        /// copy of its object. The copy wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)(Object)original;
            GameObject copy = source.Copy();
            copy.Wake();
            return component != null ? (T)(Object)copy.components[source.components.IndexOf(component)] : (T)(Object)copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            copy.transform.position = position;
            copy.Wake();
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        }
    }

    /// <summary>
    /// Objects have no parents here: each one is active or not on its own.
    /// </summary>
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity would also call OnEnable or OnDisable, and Awake
            // on a first activation.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Calls the named method, private ones too, on each behaviour of an active object; where
        /// none has it, nothing happens.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (activeSelf)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                {
                    behaviour.Call(methodName, value);
                }
            }
        }

        internal GameObject Copy()
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.name = name + "(Clone)";
            copy.components = components.Select(c => c.CopyFor(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            Engine.scene.Add(copy);
            return copy;
        }

        internal void Wake()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call("Awake");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        internal virtual Component CopyFor(GameObject owner)
        {
            // The copy is shallow: arrays, lists and other reference fields stay shared with the
            // original. References to the original's own components are not redirected to the copy
            // as Unity's Instantiate does.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Only the object's active flag counts; there is no enabled switch on a behaviour as in
        /// Unity.
        /// </summary>
        public bool isActiveAndEnabled => gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
            copy.started = false;
            return copy;
        }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>
    /// Rotation is not kept: every object faces the world's up.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 up => new Vector3(0, 1, 0);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            // The maximum is never returned here, since NextDouble stays below 1, while Unity's
            // float Range can return it.
            return minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return source.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// A key store that outlives scene loads, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>
    /// Set by the start for each frame.
    /// </summary>
    public static class Input
    {
        public static bool mouseHeld, mouseReleased;
        public static Vector3 mousePosition;
        public static int touchCount;
        public static KeyCode keyDown;

        /// <summary>
        /// Only the left button, 0, is tracked; any other button number always reads false here,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseReleased;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>
        /// There is no screen: a point is handed back as it is.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Keeps the triggers, bools and ints set on it; a trigger reads as a bool.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetTrigger(string name) => parameters[name] = 1;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => GetInteger(name) == 1;

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out int value) ? value : 0;
        }
    }

    public class ParticleSystem : Component
    {
        float lifetime = 5, speed = 5;
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying;
        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float startLifetime { get => system.lifetime; set => system.lifetime = value; }
            public float startSpeed { get => system.speed; set => system.speed = value; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("AudioSource.Play " + clip.name);
        public void PlayOneShot(AudioClip clip) => Debug.Log("AudioSource.PlayOneShot " + clip.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Collider2D : Behaviour
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }
}
