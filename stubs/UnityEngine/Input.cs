// Stand-in for Unity's Input, SystemInfo and Screen. There is no device: the host sets the
// pointer, buttons, keys and touches that the next frame reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return,
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return buttons[button]; }

        /// <summary>Host side: holds or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }

        /// <summary>True in the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host side: the key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>Host side: the fingers now on the screen.</summary>
        public static void SetTouches(params Touch[] current) { touches = current; }

        internal static void EndFrame() { keysDown.Clear(); }

        internal static void Reset()
        {
            for (int i = 0; i < buttons.Length; i++) buttons[i] = false;
            keysDown.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            SystemInfo.deviceType = DeviceType.Desktop;
        }
    }
}
