// Stand-in for the Unity engine's services: Time, Input, Debug, Application, Screen, SystemInfo, PlayerPrefs (a text file),
// JsonUtility, Resources (host-registered objects or blank placeholders), attributes, and the device-only classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only with the simulated frames here, while Unity measures it on the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime = Engine.FrameTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
        internal static void ResetClock() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only button 0 can be held here, driven by finger 0 through SetTouch; every other button
        /// reads false, whereas Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host: the state of one finger (id 0 is also the mouse) for the next frame.</summary>
        public static void SetTouch(int fingerId, Vector2 pos, TouchPhase phase)
        {
            touches.RemoveAll(t => t.fingerId == fingerId);
            touches.Add(new Touch { fingerId = fingerId, position = pos, phase = phase });
            touches.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
            if (fingerId == 0)
            {
                mousePosition = pos;
                mouseDown = phase == TouchPhase.Began;
                mouseUp = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
                mouseHeld = !mouseUp;
            }
        }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
        }
        internal static void Clear() { touches.Clear(); keysDown.Clear(); mouseHeld = mouseDown = mouseUp = false; }
    }

    public static class Debug
    {
        public static bool Quiet;
        public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (!Quiet) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Engine.Errors.Add(e); Console.WriteLine("Exception: " + e); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color color) { }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }
    public enum SystemLanguage { English, Russian, Ukrainian, Belarusian, Unknown }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        static Application() { Engine.OnReset += () => OpenedUrls.Clear(); }
        public static int targetFrameRate = -1;
        /// <summary>
        /// isEditor, version, platform and systemLanguage are fixed answers here, and
        /// persistentDataPath is the working directory; Unity reports the real editor state, the
        /// built version, the running platform, the device language and a per-app data folder.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isFocused { get { return Engine.Focused; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { Engine.Quit(); }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static ScreenOrientation orientation { get { return ScreenOrientation.LandscapeLeft; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed name here, where Unity reports the device's model.
        /// </summary>
        public static string deviceModel { get { return "Host"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), v = Unescape(parts[2]);
                    if (parts[0] == "i") values[key] = int.Parse(v);
                    else if (parts[0] == "f") values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }
        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static void Save()
        {
            var lines = Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
                Escape(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString()));
            File.WriteAllLines(FilePath, lines);
        }
        /// <summary>Host: all saved values, for the `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); }
        internal static void Reload() { values = null; }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, System.Text.Json writes public fields and public properties; Unity's
        /// JsonUtility writes public and [SerializeField] fields only, never properties, so here
        /// private [SerializeField] fields are lost and properties appear.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, object> registered = new Dictionary<string, object>();
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /// <summary>Host: what the game finds at a Resources path (an object, or an array for LoadAll).</summary>
        public static void Register(string path, object asset) { registered[path] = asset; }
        internal static void Clear() { registered.Clear(); placeholders.Clear(); }

        /// <summary>
        /// An unknown path never gives null here: a blank object is made and cached per path and
        /// type, so later loads return that same object; Unity returns null when no asset is at the
        /// path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out var a) && a is T t) return t;
            if (placeholders.TryGetValue(path + "|" + typeof(T).Name, out var p)) return (T)p;
            Object made;
            if (typeof(T) == typeof(GameObject)) made = Engine.Prefab(path);
            else if (typeof(Component).IsAssignableFrom(typeof(T))) made = Engine.Prefab(path).AddComponent(typeof(T));
            else { made = (Object)Activator.CreateInstance(typeof(T), true); made.name = path; }
            placeholders[path + "|" + typeof(T).Name] = made;
            return (T)made;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out var a) && a is IEnumerable<Object> list) return list.OfType<T>().ToArray();
            return new T[0];
        }
    }

    public static class RemoteSettings
    {
        // What the remote-config server holds: empty, so every key answers its default. Only a test may fill it.
        public static readonly Dictionary<string, int> Server = new Dictionary<string, int>();

        static RemoteSettings() { Engine.OnReset += () => Server.Clear(); }

        public static int GetInt(string key, int defaultValue) { int v; return Server.TryGetValue(key, out v) ? v : defaultValue; }
    }

    // No device: each call is printed; an object handed back is a plain one named after the call, a static string field
    // answers its own name, and no other app is installed (no launch intent).
    public class AndroidJavaObject : IDisposable
    {
        readonly string name;
        public AndroidJavaObject(string className, params object[] args) { name = className; }
        public void Call(string methodName, params object[] args) { Call<AndroidJavaObject>(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + name + "." + methodName + "(" + string.Join(", ", args) + ")");
            return Answer<T>(methodName);
        }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
        /// <summary>
        /// An instance field always reads as the type's default here; Unity reads the Java object's
        /// field.
        /// </summary>
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        public void Dispose() { }
        public override string ToString() { return name; }

        static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            if (typeof(T) == typeof(AndroidJavaObject) && name != "getLaunchIntentForPackage") return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
