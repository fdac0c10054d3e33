// Stand-in for UnityEngine's Input (the Unity engine is not here): there are no devices, so the host
// and tests inject the state with the stand-in-only Set*/Press*/Release*/TypeText/ResetAll calls. An
// axis (a pad's stick, D-pad or trigger) holds what SetAxis gave it until set again. A press
// or release shows through GetKeyDown/GetKeyUp (GetMouseButtonDown/Up), and typed text through
// inputString, for exactly the frame that follows it: EngineLoop calls BeginFrame at the start of each
// frame. Held keys stay held until released. Mouse buttons are KeyCode.Mouse0.. internally.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Escape = 27, Space = 32,
        C = 99, G = 103, H = 104, R = 114, S = 115, T = 116, U = 117, V = 118, Z = 122,
        UpArrow = 273, DownArrow = 274, F12 = 293,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<(KeyCode key, bool down)> pending = new List<(KeyCode, bool)>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static string[] joysticks = new string[0];
        static Touch[] touches = new Touch[0];
        static string typed = "";
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        public static string inputString { get; private set; } = "";
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static string[] GetJoystickNames() => joysticks;

        // Stand-in only: the injection API.
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void PressMouseButton(int button) => pending.Add((KeyCode.Mouse0 + button, true));
        public static void ReleaseMouseButton(int button) => pending.Add((KeyCode.Mouse0 + button, false));
        public static void PressKey(KeyCode key) => pending.Add((key, true));
        public static void ReleaseKey(KeyCode key) => pending.Add((key, false));
        public static void TypeText(string text) => typed += text;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetJoystickNames(string[] names) => joysticks = names;

        public static void ResetAll()
        {
            pending.Clear(); held.Clear(); down.Clear(); up.Clear();
            typed = inputString = "";
            axes.Clear();
            joysticks = new string[0];
            touches = new Touch[0];
            mousePosition = default;
        }

        // Moves the presses and releases injected since the last frame into this frame, in order.
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, isDown) in pending)
                if (isDown ? held.Add(key) : held.Remove(key)) (isDown ? down : up).Add(key);
            pending.Clear();
            (inputString, typed) = (typed, "");
        }
    }
}
