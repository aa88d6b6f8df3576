// Stand-in for Unity's Time, Input and KeyCode (engine stand-in).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtimeD;
        static float scale = 1f;

        public static float realtimeSinceStartup => (float)realtimeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            // Real time also moves by the fixed step here, not by the wall clock as in Unity.
            realtimeD += step;
            timeD += (double)step * scale;
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeD = realtimeD = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Input
    {
        static readonly object gate = new object();
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Stand-in: GetKeyDown(key) is true during the next frame only.</summary>
        public static void SimulateKeyDown(KeyCode key) { lock (gate) pending.Add(key); }
        internal static void NextFrame() { lock (gate) { down = pending; pending = new HashSet<KeyCode>(); } }
        internal static void ResetState() { lock (gate) { pending.Clear(); down.Clear(); } mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode key) { lock (gate) return down.Contains(key); }
        /// <summary>
        /// Settable here; Unity's is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    /// <summary>
    /// Only three keys exist, unlike Unity's full KeyCode.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, O = 111 }
}
