// Stand-in for the Unity engine (not Unity's code): Input, fed by the host's typed input (`key NAME`,
// taps and drags become mouse presses and moves frame by frame).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Queue<Action> s_pending = new Queue<Action>();

        static Input()
        {
            Host.OnFrameStart(BeginFrame);
            Host.OnReset(() => { s_held.Clear(); s_down.Clear(); s_up.Clear(); s_pending.Clear(); mousePosition = Vector3.zero; });
        }

        /// <summary>Host side: one change of the input state per frame, applied at the start of a frame.</summary>
        public static void Queue(Action change) { s_pending.Enqueue(change); }

        /// <summary>Host side: changes queued that the coming frames have yet to apply.</summary>
        public static bool HasQueued { get { return s_pending.Count > 0; } }

        /// <summary>Host side: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            Queue(() => { s_held.Add(key); s_down.Add(key); });
            Queue(() => { s_held.Remove(key); s_up.Add(key); });
        }

        public static void SetMouse(Vector2 position, bool pressed)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
            if (pressed && s_held.Add(KeyCode.Mouse0)) s_down.Add(KeyCode.Mouse0);
            if (!pressed && s_held.Remove(KeyCode.Mouse0)) s_up.Add(KeyCode.Mouse0);
        }

        static void BeginFrame()
        {
            s_down.Clear(); s_up.Clear();
            if (s_pending.Count > 0) s_pending.Dequeue()();
        }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;

        /// <summary>A key name as the host types it ("Escape", "escape", "A").</summary>
        public static KeyCode Parse(string name)
        {
            KeyCode k;
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }
    }
}
