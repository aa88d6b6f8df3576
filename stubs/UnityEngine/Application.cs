// Stand-in for Unity's Application, PlayerPrefs, Debug, Screen and Handheld (engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Every Debug.Log* line, as in Unity (tests may listen).</summary>
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Listeners always get an empty stackTrace here, while Unity passes the captured stack
        /// trace.
        /// </summary>
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);

        /// <summary>Env GAME_DATA_PATH (read each time), default LocalApplicationData/rope-game.</summary>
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
        /// <summary>
        /// This is always false here, unlike Unity, which reports true when running inside the
        /// Editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// This only logs the URL, while Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Kept in prefs.json under persistentDataPath, written on every change, reloaded when the path changes.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static readonly object gate = new object();
        static Store store;
        static string loadedFrom;

        static Store Current
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (store != null && path == loadedFrom) return store;
                loadedFrom = path;
                store = null;
                try { if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
                return store ??= new Store();
            }
        }
        static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> pick)
        {
            lock (gate)
            {
                var s = Current;
                s.ints.Remove(key); s.strings.Remove(key);
                pick(s)[key] = value;
                try { File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + loadedFrom + ": " + e.Message); }
            }
        }
        static T Get<T>(string key, T fallback, Func<Store, Dictionary<string, T>> pick)
        {
            lock (gate) return key != null && pick(Current).TryGetValue(key, out var v) ? v : fallback;
        }

        public static void SetInt(string key, int value) => Set(key, value, s => s.ints);
        public static void SetString(string key, string value) => Set(key, value ?? "", s => s.strings);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue, s => s.ints);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue, s => s.strings);
    }

    /// <summary>Each line goes to stderr as "[Log] ..." and to Application.logMessageReceived.</summary>
    public static class Debug
    {
        static void Write(LogType type, string label, object message)
        {
            var text = (message?.ToString() ?? "Null").Replace("\r\n", " | ").Replace('\n', ' ');
            Console.Error.WriteLine("[" + label + "] " + text);
            try { Application.RaiseLog(text, type); } catch { }
        }
        public static void Log(object message) => Write(LogType.Log, "Log", message);
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning", message);
        public static void LogError(object message) => Write(LogType.Error, "Error", message);
        public static void LogException(Exception e)
        {
            var st = e?.StackTrace;
            // Only the first line of the stack trace is kept here, while Unity logs the exception
            // with its full trace.
            Write(LogType.Exception, "Exception", e?.GetType().Name + ": " + e?.Message + (string.IsNullOrEmpty(st) ? "" : " (" + st.Split('\n')[0].Trim() + ")"));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here, while Unity reports the current screen or window resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // This only logs the path and reports true without playing anything, while Unity plays
            // the movie full screen.
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }
}
