// Stand-in for UnityEngine.Input (the engine is absent here): keys, axes, mouse, touches,
// acceleration and the attached gamepads as the driver sets them through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly bool[] mouse = new bool[3];
        internal static string[] joysticks = new string[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An axis name that was never set reads as 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetMouseButton(int button) { return mouse[button]; }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

        internal static void NewFrame()
        {
            down.Clear();
            foreach (KeyCode k in held) if (!heldBefore.Contains(k)) down.Add(k);
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear(); down.Clear(); axes.Clear();
            for (int i = 0; i < mouse.Length; i++) mouse[i] = false;
            mousePosition = acceleration = Vector3.zero;
            touches = new Touch[0];
            joysticks = new string[0];
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
    }
}
