// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): not the engine, only the members
// that the game's scripts call, plain enough to let them run here. Engine (in Engine.cs) steps the
// frames; GUI (in GUI.cs) records what is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null test here; in Unity the operator is also false for an object that has been
        /// destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => (object)o != null;
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        /// <summary>
        /// Only sets the flag here; Unity's SetActive also calls OnEnable or OnDisable on the
        /// object's enabled scripts at once.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.fresh.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls every component's method of that name, public or not, as a scene's button does.</summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                // A message that no component handles is skipped silently here, while Unity's
                // SendMessage by default logs an error when nothing receives it.
                MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                ParameterInfo[] p = m.GetParameters();
                object[] args = p.Length == 0 ? null
                    : new[] { value is IConvertible && p[0].ParameterType != value.GetType() ? Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) : value };
                Engine.Invoke(c, m, args);
            }
        }

        /// <summary>A leading "/" matches a whole path from a root; otherwise the names must end the path.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy
            && (name.StartsWith("/") ? o.path == name.Substring(1) : o.path == name || o.path.EndsWith("/" + name)));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
        /// <summary>
        /// Does nothing here, as no scene is ever unloaded; Unity keeps the object alive across
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            float half = angle * (float)Math.PI / 360f, s = (float)Math.Sin(half) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", x, y, width, height);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>One fixed 0.02 s step a frame, scaled.</summary>
        public static float deltaTime => 0.02f * timeScale;
        public static double time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in a file of key-tab-value lines, so what one run saves the next run loads.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";

        static Dictionary<string, string> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) => Load().TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Load().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, Android }

    public enum SystemLanguage { English, French }

    public static class Application
    {
        /// <summary>The game's target; a test may set another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Taken from the LANG environment variable, French when it begins with "fr"; Unity reads
        /// the device's language setting.
        /// </summary>
        public static SystemLanguage systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
        public static int loadedLevel = -1;
        /// <summary>Set by Quit: the host ends its frame loop.</summary>
        public static bool quit;

        /// <summary>
        /// Records the index and prints it but loads nothing, where Unity replaces the scene.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Console.WriteLine("LoadLevel " + index);
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            quit = true;
            Console.WriteLine("Quit");
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum KeyCode { None, Tab, Return, Space, C, P, R, T, PageUp, PageDown, RightShift, LeftShift }

    /// <summary>State that the host sets: keys down for one frame, held keys, axes, tilt and one touch.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        /// <summary>Screen coordinates, origin bottom left.</summary>
        public static Vector3 mousePosition;
        public static bool touching;
        public static bool touchBegan;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key) || keysDown.Contains(key);
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Prints the clip's name instead of playing sound, even when the source is disabled.
        /// </summary>
        public void Play() => Console.WriteLine("Audio " + clip?.name);
    }

    public class AudioListener : Behaviour { }

    public class Camera : Behaviour { }

    public class Collider : Component { }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        /// <summary>Screen coordinates, origin bottom left.</summary>
        public Rect pixelInset;
        public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WWW
    {
        public string error;

        /// <summary>Reads a file:// address; error is null when it can be read, else says why.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW();
            // Reads the file at once and ignores the version, whereas Unity's call downloads
            // asynchronously and caches by version.
            try { File.ReadAllBytes(url.Substring("file://".Length)); }
            catch (Exception e) { www.error = e.Message; }
            return www;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
