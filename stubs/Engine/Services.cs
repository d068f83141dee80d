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
        public static void LogError(object message) => Runtime.Output.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Runtime.Output.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        public static float deltaTime => Runtime.FrameTime;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public static class SleepTimeout { public const int NeverSleep = -1; }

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
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_OFFLINE")) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() { Debug.Log("Application.Quit"); Runtime.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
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


    /// <summary>The player's finger, as the host passes it: a press is seen as "down" on the next frame, a release as "up".</summary>
    public static class Input
    {
        static int _downFrame = -1, _upFrame = -1;
        internal static void Reset() { _downFrame = _upFrame = -1; }
        public static void Press() { _downFrame = Runtime.FrameCount + 1; }
        public static void Release() { _upFrame = Math.Max(Runtime.FrameCount + 1, _downFrame + 1); }
        static bool Down => _downFrame == Runtime.FrameCount;
        static bool Up => _upFrame == Runtime.FrameCount;
        public static bool GetMouseButtonDown(int button) => button == 0 && Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Up;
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
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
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
            else return null;
            o.name = Path.GetFileName(path);
            return _loaded[key] = o;
        }
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Completed();
    }

}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Loads a scene at the start of the next frame: the objects of the old one (but those kept by
    /// DontDestroyOnLoad) are destroyed and the scene stand-in builds the new one.</summary>
    public static class SceneManager
    {
        /// <summary>Set by the scene stand-in: builds the named scene's objects.</summary>
        public static Action<string> Builder;
        static string _active = "";
        static string _pending;
        static AsyncOperation _pendingOp;

        internal static void ResetState() { _active = ""; _pending = null; _pendingOp = null; }
        public static Scene GetActiveScene() => new Scene { name = _active };
        public static void LoadScene(string name) { _pending = name; _pendingOp = null; }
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
            Runtime.BeginBuild();
            try { Builder?.Invoke(name); }
            finally { Runtime.EndBuild(); }
            if (op != null) op.Complete();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        internal void Complete() { isDone = true; progress = 1f; }
        internal static AsyncOperation Completed() { var a = new AsyncOperation(); a.Complete(); return a; }
    }
}
