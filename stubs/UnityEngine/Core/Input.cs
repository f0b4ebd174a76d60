// Engine stand-in: UnityEngine.Input. The host presses a key for one frame; there is no pointer or touch hardware.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> pressFrame = new Dictionary<KeyCode, int>();

        /// <summary>Holds the key down during the next frame (the host's "key NAME" command).</summary>
        public static void Press(KeyCode key) { pressFrame[key] = Time.frameCount + 1; }

        public static bool GetKeyDown(KeyCode key) { return pressFrame.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }

        public static bool GetKeyUp(KeyCode key) { return pressFrame.TryGetValue(key, out int f) && f + 1 == Time.frameCount; }

        internal static IEnumerable<KeyCode> KeysDownThisFrame() { foreach (var p in pressFrame) if (p.Value == Time.frameCount) yield return p.Key; }

        internal static IEnumerable<KeyCode> KeysUpThisFrame() { foreach (var p in pressFrame) if (p.Value + 1 == Time.frameCount) yield return p.Key; }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // The engine's default input settings: the keys a button answers from (the buttons the game polls).
        static readonly Dictionary<string, KeyCode[]> buttonKeys = new Dictionary<string, KeyCode[]>
        {
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
        };

        static bool Button(string name, Func<KeyCode, bool> state)
        {
            if (buttonKeys.TryGetValue(name, out KeyCode[] keys)) foreach (KeyCode k in keys) if (state(k)) return true;
            return false;
        }

        public static bool GetButtonDown(string buttonName) { return Button(buttonName, GetKeyDown); }

        public static bool GetButtonUp(string buttonName) { return Button(buttonName, GetKeyUp); }

        public static bool GetButton(string buttonName) { return Button(buttonName, GetKey); }

        // Axes such as "Mouse ScrollWheel" move with the mouse and its wheel: this player has none.
        public static float GetAxis(string axisName) { return 0f; }

        public static float GetAxisRaw(string axisName) { return 0f; }

        public static Vector3 mousePosition { get; set; }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    public struct Touch
    {
        public Vector2 rawPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPlus = 270, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, LeftCommand = 310,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
