// Stand-in for Unity's Time, Input, KeyCode and Touch (engine stand-in).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtimeD, unscaledD;
        static float scale = 1f;

        public static float time => (float)timeD;
        public static float timeSinceLevelLoad => (float)timeD;
        public static float fixedTime => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float fixedUnscaledTime => (float)unscaledD;
        public static float realtimeSinceStartup => (float)realtimeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static float fixedUnscaledDeltaTime => Engine.FrameStep;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            realtimeD += step;
            unscaledD += step;
            timeD += (double)step * scale;
            frameCount++;
        }

        internal static void ResetClock()
        {
            timeD = realtimeD = unscaledD = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Input
    {
        static readonly object gate = new object();
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Stand-in: GetKeyDown(key) (and GetKey) is true during the next frame only.</summary>
        public static void SimulateKeyDown(KeyCode key) { lock (gate) pending.Add(key); }
        internal static void NextFrame() { lock (gate) { down = pending; pending = new HashSet<KeyCode>(); } }
        internal static void ResetState() { lock (gate) { pending.Clear(); down.Clear(); } mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode key) { lock (gate) return down.Contains(key); }
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyDown(string name) => System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
        public static bool GetKey(string name) => GetKeyDown(name);
        public static bool GetKeyUp(string name) => false;
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
        public static bool anyKey { get { lock (gate) return down.Count > 0; } }
        public static bool anyKeyDown => anyKey;
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => default;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent => false;
        public static Vector3 acceleration => Vector3.zero;
        public static string inputString => "";
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
