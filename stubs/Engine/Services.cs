// Stand-in for the Unity engine's services: Debug, Time, Application, Screen, Input (fed by the host),
// PlayerPrefs (kept in a file under persistentDataPath), Resources (prefabs from the scene stand-in,
// blank placeholders for art and audio), SceneManager (scenes built in code by the scene stand-in),
// Handheld and ScreenCapture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Runtime.Output.WriteLine(message);
        public static void LogWarning(object message) => Runtime.Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Runtime.Output.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Runtime.Output.WriteLine("Exception: " + e);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class Time
    {
        public static float time => (float)Runtime.Clock;
        public static float deltaTime => Runtime.FrameTime * timeScale;
        public static float unscaledDeltaTime => Runtime.FrameTime;
        public static float unscaledTime => (float)Runtime.Clock;
        public static float realtimeSinceStartup => (float)Runtime.Clock;
        public static float timeSinceLevelLoad => (float)(Runtime.Clock - SceneManagement.SceneManager.LoadedAt);
        public static float timeScale = 1f;
        public static int frameCount => Runtime.FrameCount;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rhythm-game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string temporaryCachePath => persistentDataPath;
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_OFFLINE")) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static string identifier => "com.example.game";
        public static int targetFrameRate = 60;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() { Debug.Log("Application.Quit"); Runtime.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
        public static string deviceModel => "stand-in";
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG under persistentDataPath, where the game reads the capture back.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(path, Texture2D.BlankPng);
            Debug.Log("ScreenCapture.CaptureScreenshot: " + filename);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; public Vector2 position; public int fingerId; }
    public enum KeyCode { None, Escape, Space, Mouse0 }

    /// <summary>The player's finger, as the host passes it: a press is seen as "down" on the next frame, a release as "up".</summary>
    public static class Input
    {
        static bool _held;
        static int _downFrame = -1, _upFrame = -1;
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        internal static void Reset() { _held = false; _downFrame = _upFrame = -1; }
        public static void Press() { _held = true; _downFrame = Runtime.FrameCount + 1; }
        public static void Release() { _held = false; _upFrame = Math.Max(Runtime.FrameCount + 1, _downFrame + 1); }
        static bool Down => _downFrame == Runtime.FrameCount;
        static bool Up => _upFrame == Runtime.FrameCount;
        static bool Held => _held ? Runtime.FrameCount >= _downFrame : Runtime.FrameCount < _upFrame && Runtime.FrameCount >= _downFrame;
        public static bool GetMouseButtonDown(int button) => button == 0 && Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Up;
        public static bool GetMouseButton(int button) => button == 0 && Held;
        public static bool GetKeyDown(KeyCode key) => false;
        public static int touchCount => Held || Up ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch
        {
            phase = Down ? TouchPhase.Began : Up ? TouchPhase.Ended : TouchPhase.Stationary,
            position = mousePosition
        };
        public static bool multiTouchEnabled = false;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _values;
        static string _path;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _path != FilePath)
                {
                    _path = FilePath;
                    _values = File.Exists(_path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path)) : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }
        static void Put(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        /// <summary>Forgets what was read, so the next call reads the file again (a new start of the game).</summary>
        public static void Reload() => _values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
    }

    public static class Resources
    {
        /// <summary>Set by the scene stand-in: the prefab asset for a Resources path, or null.</summary>
        public static Func<string, GameObject> PrefabProvider;
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return PrefabProvider?.Invoke(path);
            var key = type.Name + ":" + path;
            if (_loaded.TryGetValue(key, out var o)) return o;
            if (type == typeof(AudioClip)) o = AudioClip.Blank(Path.GetFileName(path));
            else if (type == typeof(Sprite)) o = Sprite.Create(Texture2D.Blank(), new Rect(0, 0, 1, 1), Vector2.zero);
            else if (typeof(Texture).IsAssignableFrom(type)) o = Texture2D.Blank();
            else if (type == typeof(TextAsset)) o = new TextAsset { text = "" };
            else return null;
            o.name = Path.GetFileName(path);
            return _loaded[key] = o;
        }
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Completed();
    }

    public class TextAsset : Object { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        public bool isLoaded => true;
    }
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Loads a scene at the start of the next frame: the objects of the old one (but those kept by
    /// DontDestroyOnLoad) are destroyed and the scene stand-in builds the new one.</summary>
    public static class SceneManager
    {
        /// <summary>Set by the scene stand-in: builds the named scene's objects.</summary>
        public static Action<string> Builder;
        static string _active = "";
        static string _pending;
        static AsyncOperation _pendingOp;
        internal static double LoadedAt;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetState() { _active = ""; _pending = null; _pendingOp = null; }
        public static Scene GetActiveScene() => new Scene { name = _active };
        public static void LoadScene(string name) { _pending = name; _pendingOp = null; }
        public static void LoadScene(string name, LoadSceneMode mode) => LoadScene(name);
        public static void LoadScene(int index) => LoadScene(index.ToString());
        public static AsyncOperation LoadSceneAsync(string name)
        {
            _pending = name;
            _pendingOp = new AsyncOperation();
            return _pendingOp;
        }
        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadNow(string name) { _pending = name; ProcessPending(); }

        internal static void ProcessPending()
        {
            if (_pending == null) return;
            var name = _pending; var op = _pendingOp;
            _pending = null; _pendingOp = null;
            foreach (var go in Runtime.Roots.ToArray()) if (!go._persistent && !go._asset) Runtime.DestroyNow(go);
            _active = name;
            LoadedAt = Runtime.Clock;
            Runtime.BeginBuild();
            try { Builder?.Invoke(name); }
            finally { Runtime.EndBuild(); }
            if (op != null) op.Complete();
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
        internal static AsyncOperation Completed() { var a = new AsyncOperation(); a.Complete(); return a; }
    }
}
