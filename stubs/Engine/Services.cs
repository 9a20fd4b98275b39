// Stand-in for the Unity engine: time, input fed by the host, screen, camera, application, log,
// PlayerPrefs kept in a file, Resources read from src/Resources, and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's time, input, screen, camera, application, log, PlayerPrefs, Resources and
    /// scene services as static state that the host drives. Time.advance and Input.beginFrame step
    /// this state, and the reset methods clear it. PlayerPrefs keeps a tab-separated file under
    /// persistentDataPath. Resources maps paths to files under the Resources folder of dataPath.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void advance()
        {
            frameCount++;
            // Every frame lasts exactly Engine.FRAME_TIME here, unlike Unity, which measures the
            // real time between frames.
            unscaledDeltaTime = Engine.FRAME_TIME;
            deltaTime = Engine.FRAME_TIME * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void reset()
        {
            timeScale = 1; time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;

        public Touch(int fingerId, Vector2 position) : this() { this.fingerId = fingerId; this.position = position; }
    }

    /// <summary>
    /// Input as the host sets it: held keys (down on the first frame held), axes, joystick names,
    /// and fingers on the screen, whose phases follow from frame to frame; the mouse mirrors the first
    /// touch.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];
        static string typed = "";
        static List<Touch> fingers = new List<Touch>();
        static Dictionary<int, Vector2> lastFingers = new Dictionary<int, Vector2>();
        static Touch[] _touches = new Touch[0];
        static Vector3 _mousePosition;

        public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetJoystickNames(params string[] names) { joysticks = names; }
        public static void SetInputString(string s) { typed = s; }
        public static void SetTouches(params Touch[] touches) { fingers = touches.ToList(); }

        internal static void reset()
        {
            held.Clear(); previous.Clear(); down.Clear(); axes.Clear(); fingers.Clear(); lastFingers.Clear();
            joysticks = new string[0]; typed = ""; inputString = ""; _touches = new Touch[0];
        }

        internal static void beginFrame()
        {
            down = new HashSet<KeyCode>(held.Except(previous));
            inputString = typed;
            typed = "";

            List<Touch> list = new List<Touch>();
            foreach (Touch f in fingers)
            {
                Touch t = f;
                if (lastFingers.TryGetValue(f.fingerId, out Vector2 last))
                {
                    t.phase = f.position == last ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                else
                    t.phase = TouchPhase.Began;
                list.Add(t);
            }
            foreach (var last in lastFingers.Where(l => !fingers.Any(f => f.fingerId == l.Key)))
                list.Add(new Touch(last.Key, last.Value) { phase = TouchPhase.Ended });
            lastFingers = fingers.ToDictionary(f => f.fingerId, f => f.position);
            _touches = list.ToArray();

            if (_touches.Length > 0)
            {
                _mousePosition = _touches[0].position;
                if (_touches[0].phase == TouchPhase.Began) down.Add(KeyCode.Mouse0);
            }
            previous = new HashSet<KeyCode>(held);
        }

        public static string inputString { get; private set; } = "";
        public static bool anyKey => held.Count > 0 || _touches.Any(t => t.phase != TouchPhase.Ended);
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key) || key == KeyCode.Mouse0 && _touches.Any(t => t.phase != TouchPhase.Ended);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static string[] GetJoystickNames() => joysticks;

        public static int touchCount => _touches.Length;
        public static Touch[] touches => _touches.ToArray();
        public static Vector3 mousePosition => _mousePosition;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 0;
        public static int sleepTimeout;
        public static bool fullScreen;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first live camera on an active object.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z);
        }
    }

    public enum SystemLanguage { English, Spanish, Basque, Catalan }

    public static class Application
    {
        static string _dataPath;

        /// <summary>
        /// The folder that keeps PlayerPrefs and saved games: GAME_PREFS_DIR when set.
        /// </summary>
        public static string persistentDataPath { get; internal set; } =
            Environment.GetEnvironmentVariable("GAME_PREFS_DIR") is string d && d != ""
                ? d : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tile-puzzle");

        /// <summary>
        /// The game's source folder, whose Resources folder Resources.Load reads: found above the
        /// running program, or GAME_DATA_DIR when set.
        /// </summary>
        public static string dataPath
        {
            get
            {
                if (_dataPath != null) return _dataPath;
                _dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); _dataPath == null && dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                        _dataPath = Path.Combine(dir.FullName, "src");
                return _dataPath;
            }
        }

        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address here, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        /// <summary>
        /// Where log lines go; the console unless the host says otherwise.
        /// </summary>
        public static Action<string> sink = Console.WriteLine;

        public static void Log(object message) => sink(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => sink("Warning: " + message);
        public static void LogError(object message) => sink("Error: " + message);
        public static void LogException(Exception e) => sink("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    /// <summary>
    /// Kept in prefs.txt under Application.persistentDataPath, written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string file => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, object> prefs
        {
            get
            {
                if (values == null) reload();
                return values;
            }
        }

        internal static void reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3) continue;
                string v = Uri.UnescapeDataString(p[2]);
                values[p[0]] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        static void set(string key, object value)
        {
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, prefs.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static void SetInt(string key, int value) => set(key, value);
        public static void SetFloat(string key, float value) => set(key, value);
        public static void SetString(string key, string value) => set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite has unit bounds at the origin here, whatever its image, unlike Unity, which
        /// derives them from the texture and its pixels per unit.
        /// </summary>
        public Bounds bounds { get; internal set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { }

    /// <summary>
    /// Loads from src/Resources by path and type; null where nothing is there. Each asset is loaded
    /// once, so the same path gives the same object.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static readonly Dictionary<Type, string[]> extensions = new Dictionary<Type, string[]>
        {
            {typeof(TextAsset), new[] {".txt", ".json", ".bytes"}},
            {typeof(Sprite), new[] {".png"}},
            {typeof(AudioClip), new[] {".wav"}},
            {typeof(Material), new[] {".mat"}},
            {typeof(RuntimeAnimatorController), new[] {".controller"}},
        };

        static string find(string path, Type type)
        {
            if (!extensions.TryGetValue(type, out string[] exts)) return null;
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            return exts.Select(e => basePath + e).FirstOrDefault(File.Exists);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
                return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object cached)) return cached;
            string file = find(path, type);
            if (file == null) return null;
            // Only text is read from the file's content, and a sprite's image header sets just the
            // frame count. Other types come back as empty objects with a name, unlike Unity, which
            // loads the asset data.
            Object asset = type == typeof(TextAsset)
                ? new TextAsset { text = File.ReadAllText(file) }
                : type == typeof(Sprite) ? sheet(file, path).FirstOrDefault() : (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(path);
            // Text assets skip the cache, so each load gives a new object, unlike Unity, which
            // returns the same loaded asset.
            if (!(asset is TextAsset)) cache[key] = asset;
            return asset;
        }

        /// <summary>
        /// A sheet's frames are squares as wide as the image is high.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Only a file at the path is read, not the contents of a folder, which Unity's LoadAll
            // also loads.
            string file = find(path, typeof(T));
            if (file == null) return new T[0];
            if (typeof(T) != typeof(Sprite)) return new[] { Load<T>(path) };
            return sheet(file, path).Cast<T>().ToArray();
        }

        static Sprite[] sheet(string file, string path)
        {
            byte[] b = File.ReadAllBytes(file);
            int w = b.Length >= 24 ? b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19] : 1;
            int h = b.Length >= 24 ? b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] : 1;
            int frames = Math.Max(1, w / Math.Max(1, h));
            return Enumerable.Range(0, frames).Select(i => new Sprite { name = Path.GetFileName(path) + "_" + i }).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is swapped in at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.requestScene(sceneName);
    }
}
