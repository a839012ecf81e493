// Stand-in for the Unity engine's static services (not the engine itself): Time, Debug, Gizmos, ScreenCapture,
// Application, PlayerPrefs, RemoteSettings, Resources, Input, SceneManager. Records go to EngineHost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    // Each EngineHost.Frame is 1/60 s of real time; time and deltaTime are scaled by timeScale.
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        /// <summary>
        /// Always equal to deltaTime here, while Unity's smoothDeltaTime is an average over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
    }

    public static class Debug
    {
        /// <summary>
        /// True in every case in this stub; Unity gives false in a player built without the
        /// development option.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(string prefix, object message)
        {
            var line = prefix + (message ?? "Null");
            EngineHost.Logs.Add(line);
            if (EngineHost.LogToConsole) Console.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) { EngineHost.Exceptions.Add(exception); Write("Exception: ", exception); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        internal static void Reset() { color = Color.white; matrix = default; }
        public static void DrawWireCube(Vector3 center, Vector3 size) => EngineHost.GizmoCalls.Add(new EngineHost.GizmoCall { Method = "DrawWireCube", Color = color, Matrix = matrix, A = center, B = size });
    }

    public static class ScreenCapture
    {
        // Writes a 1x1 transparent PNG.
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            // superSize is not used and each call writes the same fixed image, where Unity
            // captures the rendered screen scaled by superSize.
            var path = Path.GetFullPath(filename);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            EngineHost.Screenshots.Add(path);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, German = 15 }

    public static class Application
    {
        static string m_Version;
        internal static void Reset() { m_Version = null; platform = RuntimePlatform.Android; }
        // "1.0" unless EngineHost.AppVersion sets it.
        public static string version { get => m_Version ?? "1.0"; internal set => m_Version = value; }
        /// <summary>
        /// Android by default here instead of the platform actually running; only the host changes
        /// it.
        /// </summary>
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        /// <summary>
        /// Starts at 0 here, where Unity's default is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Records and logs the address instead of opening it, unlike Unity, which hands it to the
        /// system.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
    }

    // In memory, typed (GetInt of a string key gives the default).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        internal static void Reset() => values.Clear();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    // Values from EngineHost.SetRemoteSetting.
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static readonly Dictionary<string, object> Values = new();
        internal static void Reset() { Values.Clear(); Updated = null; }
        internal static void Set(string key, object value) => Values[key] = value;
        internal static void RaiseUpdated() => Updated?.Invoke();
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && !(v is string || v is bool) ? (int)Convert.ToDouble(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        public override string ToString() => text;
    }

    // Load / LoadAll give what the host registered under a path (EngineHost.RegisterResource), and a TextAsset for an
    // output-folder file Resources/<path>.json; paths are case-insensitive.
    public static class Resources
    {
        const StringComparison IC = StringComparison.OrdinalIgnoreCase;
        static readonly List<KeyValuePair<string, Object>> registry = new();
        static readonly Dictionary<string, TextAsset> texts = new(StringComparer.OrdinalIgnoreCase);
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void Reset() { registry.Clear(); texts.Clear(); }
        internal static void Register(string path, Object asset) => registry.Add(new(Norm(path), asset));
        static string Norm(string path) => path.Replace('\\', '/').Trim('/');
        static TextAsset ReadText(string file)
        {
            if (!texts.TryGetValue(file, out var t)) texts[file] = t = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            return t;
        }
        public static T Load<T>(string path) where T : Object
        {
            path = Norm(path);
            foreach (var kv in registry) if (kv.Key.Equals(path, IC) && kv.Value is T t && kv.Value) return t;
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                if (File.Exists(Path.Combine(Folder, path + ".json"))) return (T)(Object)ReadText(Path.Combine(Folder, path + ".json"));
            return null;
        }
        // Also what is under "path/...".
        public static Object[] LoadAll(string path)
        {
            path = Norm(path);
            var r = new List<Object>();
            foreach (var kv in registry) if ((path.Length == 0 || kv.Key.Equals(path, IC) || kv.Key.StartsWith(path + "/", IC)) && kv.Value) r.Add(kv.Value);
            var single = Load<TextAsset>(path);
            if (single != null && !r.Contains(single)) r.Add(single);
            return r.ToArray();
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { Escape = 27, F12 = 293 }

    // Keys and one finger are fed by EngineHost.PressKey / Touch / Swipe, one state per frame;
    // mouse button 0 and mousePosition follow the finger.
    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new(), down = new();
        static readonly Queue<Touch> touchQueue = new();
        static Touch[] m_Touches = new Touch[0];
        internal static void QueueKey(KeyCode key) => pending.Add(key);
        internal static void QueueTouch(Vector2 position, TouchPhase phase) => touchQueue.Enqueue(new Touch { position = position, phase = phase });
        internal static void Reset() { pending.Clear(); down.Clear(); touchQueue.Clear(); m_Touches = new Touch[0]; }
        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pending); pending.Clear();
            m_Touches = touchQueue.Count > 0 ? new[] { touchQueue.Dequeue() } : new Touch[0];
        }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => m_Touches.Length;
        public static Touch GetTouch(int index) => m_Touches[index];
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public struct Scene { public int buildIndex { get; internal set; } }

    // A scene is the builder the host registered for its build index (EngineHost.RegisterScene).
    public static class SceneManager
    {
        // buildIndex: the last single load, -1 before any.
        public static Scene GetActiveScene() => new() { buildIndex = Engine.activeScene };
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Additive);
    }
}
