// Stand-in for Unity's Application, PlayerPrefs, Debug, Screen, SystemInfo and Handheld (engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Every Debug.Log* line, as in Unity (tests may listen).</summary>
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);

        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rope-game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "rope-game-cache");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static bool isFocused => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version => "1.0";
        public static string unityVersion => "2017.4.0f1";
        public static string identifier => "com.standin.ropegame";
        public static string bundleIdentifier => identifier;
        public static string productName => "RopeGame";
        public static string companyName => "StandIn";
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() { Debug.Log("Application.Quit"); quitting?.Invoke(); }
    }

    /// <summary>Kept in prefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static readonly object gate = new object();
        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Store Current
        {
            get
            {
                var path = FilePath;
                if (store != null && path == loadedFrom) return store;
                loadedFrom = path;
                store = null;
                try { if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
                return store ??= new Store();
            }
        }
        static void Write()
        {
            try { File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store)); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + loadedFrom + ": " + e.Message); }
        }
        static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> pick)
        {
            lock (gate)
            {
                var s = Current;
                s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key);
                pick(s)[key] = value;
                Write();
            }
        }
        static T Get<T>(string key, T fallback, Func<Store, Dictionary<string, T>> pick)
        {
            lock (gate) return key != null && pick(Current).TryGetValue(key, out var v) ? v : fallback;
        }

        public static void SetInt(string key, int value) => Set(key, value, s => s.ints);
        public static void SetFloat(string key, float value) => Set(key, value, s => s.floats);
        public static void SetString(string key, string value) => Set(key, value ?? "", s => s.strings);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue, s => s.ints);
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue, s => s.floats);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue, s => s.strings);
        public static bool HasKey(string key)
        {
            lock (gate) { var s = Current; return key != null && (s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key)); }
        }
        public static void DeleteKey(string key)
        {
            lock (gate) { var s = Current; s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); Write(); }
        }
        public static void DeleteAll() { lock (gate) { _ = Current; store = new Store(); Write(); } }
        public static void Save() { }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(LogType type, string label, object message)
        {
            var text = (message?.ToString() ?? "Null").Replace("\r\n", " | ").Replace('\n', ' ');
            Console.Error.WriteLine("[" + label + "] " + text);
            try { Application.RaiseLog(text, type); } catch { }
        }
        public static void Log(object message) => Write(LogType.Log, "Log", message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, "Error", message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write(LogType.Exception, "Exception", exception?.GetType().Name + ": " + exception?.Message + FirstFrame(exception));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assert", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, "Assert", message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }

        static string FirstFrame(Exception e)
        {
            var st = e?.StackTrace;
            return string.IsNullOrEmpty(st) ? "" : " (" + st.Split('\n')[0].Trim() + ")";
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "device-stand-in";
        public static string deviceModel => "StandIn Phone";
        public static string deviceName => "stand-in";
        public static string operatingSystem => "Android OS 7.0 / API-24";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "stand-in";
        public static int processorCount => Environment.ProcessorCount;
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path) => PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full);
        public static bool PlayFullScreenMovie(string path, Color bgColor) => PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full);
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) =>
            PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
        public static void Vibrate() { }
    }
}
