// Stand-in for the Unity engine: keyboard keys pressed by Host for one frame, and axes held by Host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>(), _pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            // True in the frame the key is pressed; Unity reports GetKeyUp in the frame it is
            // released.
            return _pressed.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            // True for one frame only; Unity keeps GetKey true for as long as the key is held.
            return _pressed.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return _pressed.Contains(ToKey(name));
        }

        public static bool GetKeyUp(string name)
        {
            return _pressed.Contains(ToKey(name));
        }

        public static bool GetKey(string name)
        {
            return _pressed.Contains(ToKey(name));
        }

        public static float GetAxis(string axisName)
        {
            return _axes.TryGetValue(axisName, out var v) ? v : 0f;
        }

        // Unity's key names: "g", "1", "space", "up", "left shift" ...
        private static KeyCode ToKey(string name)
        {
            name = name.Trim().ToLowerInvariant();
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "up" || name == "down" || name == "left" || name == "right") name += "arrow";
            // An unknown name gives KeyCode.None here, so every query reads false; Unity throws
            // instead.
            return Enum.TryParse(name.Replace(" ", string.Empty), true, out KeyCode key) ? key : KeyCode.None;
        }

        internal static void BeginFrame()
        {
            _pressed.Clear();
            _pressed.UnionWith(_pending);
            _pending.Clear();
        }
    }
}
