// Stand-in for the engine's runtime services: Time (scaled and real), Application, Screen, Debug,
// PlayerPrefs kept in a file under persistentDataPath, JsonUtility over System.Text.Json, Resources
// read from the repository's Resources/ folder, TextAsset, Input delivered by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return World.FrameTime; } }
        /// <summary>
        /// No smoothing happens here, so this is just the current deltaTime; Unity returns a
        /// smoothed average over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Reset() { timeScale = 1f; deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; }

        internal static void Advance()
        {
            deltaTime = World.FrameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += World.FrameTime;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
    }

    public static class Application
    {
        static string persistentPath;
        public static bool isPlaying { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Set by the host or by GAME_DATA_PATH; defaults to a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                    persistentPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "car-hole-game");
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            // Unlike Unity, where persistentDataPath is read-only, a host can set it here; the
            // setter drops the cached PlayerPrefs so the next read loads the file from the new
            // folder.
            set { persistentPath = value; PlayerPrefs.Reload(); }
        }
        /// <summary>The folder that holds Resources/ (the project's assets folder).</summary>
        public static string dataPath { get { return Path.GetDirectoryName(Resources.Root); } }
        /// <summary>True once Quit was called; the host stops then.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); World.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that a host can set, unlike Unity, where width and height are
        /// read-only and report the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            World.Logs.Add(line);
            if (World.Echo) Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonNode> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Reload() { values = null; }

        static Dictionary<string, JsonNode> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, JsonNode>();
                    if (File.Exists(FilePath))
                        foreach (var pair in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject())
                            values[pair.Key] = pair.Value?.DeepClone();
                }
                return values;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once here, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, JsonNode value) { Values[key] = JsonNode.Parse(value.ToJsonString()); Save(); }

        public static void Save()
        {
            var o = new JsonObject();
            foreach (var pair in Values) o[pair.Key] = pair.Value?.DeepClone();
            File.WriteAllText(FilePath, o.ToJsonString());
        }

        public static void SetInt(string key, int value) { Set(key, JsonValue.Create(value)); }
        public static void SetFloat(string key, float value) { Set(key, JsonValue.Create(value)); }
        public static void SetString(string key, string value) { Set(key, JsonValue.Create(value)); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out JsonNode v) && v.GetValueKind() == JsonValueKind.Number ? (int)v.GetValue<double>() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out JsonNode v) && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// <summary>Every key and value, for the host's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() { return Values.Select(p => new KeyValuePair<string, string>(p.Key, p.Value?.ToJsonString())); }
    }

    /// <summary>Public fields (and [SerializeField] ones) of plain classes, as the engine serializes them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver
            {
                Modifiers = { FieldsOnly }
            },
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString
        };

        static void FieldsOnly(System.Text.Json.Serialization.Metadata.JsonTypeInfo info)
        {
            if (info.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                var p = info.Properties[i];
                if (!(p.AttributeProvider is FieldInfo f) || f.IsNotSerialized) info.Properties.RemoveAt(i);
            }
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(SerializeField), true)) continue;
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o);
                p.Set = (o, v) => f.SetValue(o, v);
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return JsonSerializer.Deserialize(json, type, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] data) { text = System.Text.Encoding.UTF8.GetString(data); }
        public string text { get; private set; }
    }

    public static class Resources
    {
        static string root;

        /// <summary>The Resources/ folder: RESOURCES_PATH, or the nearest one above the working folder or the program.</summary>
        public static string Root
        {
            get
            {
                if (root != null) return root;
                root = Environment.GetEnvironmentVariable("RESOURCES_PATH");
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); root == null && d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "src")))
                            root = Path.Combine(d.FullName, "Resources");
                return root;
            }
            set { root = value; }
        }

        /// <summary>The file under Resources/ for a path given without extension, or null.</summary>
        public static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            Object prefab = World.LoadPrefab(path);
            if (prefab != null && type.IsInstanceOfType(prefab)) return prefab;
            if (prefab is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            string file = FindFile(path);
            if (file == null) return null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            return null;
        }

    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input for the current frame, set by the host through World.QueueInput.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];
        static Touch[] touchList = new Touch[0];

        /// <summary>
        /// mousePosition and touches can be set by the host, unlike Unity's read-only ones; a null
        /// touch array is stored as an empty one, so touchCount gives 0.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return touchList; } set { touchList = value ?? new Touch[0]; } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

        internal static void Clear()
        {
            down.Clear(); up.Clear();
            Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
            touchList = new Touch[0];
        }

        public static void PressKey(KeyCode key) { down.Add(key); held.Add(key); }
        public static void ReleaseKey(KeyCode key) { up.Add(key); held.Remove(key); }
        public static void PressMouse(int button, Vector3 position) { mousePosition = position; mouseDown[button] = true; mouseHeld[button] = true; }
        public static void ReleaseMouse(int button, Vector3 position) { mousePosition = position; mouseUp[button] = true; mouseHeld[button] = false; }
    }
}
