// A stand-in for the Unity engine, not the engine: the members that the two screen scripts call, and
// the few that example/ needs to do the engine's part (make objects, send messages, set a frame's
// input and time, see which scene a script asked for).
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Time
    {
        /// <summary>The length of the current frame in seconds, set by the host.</summary>
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Application
    {
        /// <summary>The scene a script asked for, for the host to load; null when none.</summary>
        public static string levelToLoad;

        public static void LoadLevel(string name) => levelToLoad = name;
    }

    public static class PlayerPrefs
    {
        /// <summary>Every saved value by key, kept as the int, float or string it was saved as.</summary>
        public static readonly SortedDictionary<string, object> saved = new(StringComparer.Ordinal);

        public static int GetInt(string key) => saved.GetValueOrDefault(key) is int i ? i : 0;
        public static float GetFloat(string key) => saved.GetValueOrDefault(key) is float f ? f : 0;
        public static string GetString(string key) => saved.GetValueOrDefault(key) as string ?? "";
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void SetString(string key, string value) => saved[key] = value;
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>The keys pressed down on this frame and the touches on it, set by the host.</summary>
        public static readonly HashSet<KeyCode> keysDown = new();
        public static Touch[] touches = [];

        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>A blank placeholder for a picture.</summary>
    public class Sprite
    {
        public string name;
    }

    public class GameObject
    {
        /// <summary>The objects of the loaded scene in the order made; the host clears it to load another.</summary>
        public static readonly List<GameObject> scene = new();

        public string name;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        /// <summary>Every object has a RectTransform here, as every object on a canvas has.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new RectTransform());
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => scene.Find(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>Calls the method of that name, public or not, on every component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var component in gameObject.components.ToList())
            {
                var method = component.GetType().GetMethod(methodName, flags);
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : [value], null);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new();

        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
