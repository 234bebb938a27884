// Stands in for the Unity engine: Input (keys, buttons, axes, mouse and touches), set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The host's input. A key or button pressed with PressKey/PressButton is down for the next
    /// frame only; SetKey holds a key (down in the next frame) until released. Axes, mouse
    /// position and touches stay as set.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        private static readonly HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static void PressKey(KeyCode key)
        {
            pendingDown.Add(key);
        }

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key))
                pendingDown.Add(key);
            else if (!isHeld)
                held.Remove(key);
        }

        /// <summary>
        /// Moves the mouse; the left button is held while button0Down.
        /// </summary>
        public static void SetMouse(Vector3 position, bool button0Down)
        {
            mousePosition = position;
            SetKey(KeyCode.Mouse0, button0Down);
        }

        public static void SetTouches(params Touch[] touches)
        {
            touchList = (Touch[])touches.Clone();
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void PressButton(string buttonName)
        {
            pendingButtons.Add(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// A key by its Unity name, such as "m" or "escape".
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            return Enum.TryParse(name, true, out key) && GetKeyDown(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(KeyCode.Mouse0 + button) || GetMouseButtonDown(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(KeyCode.Mouse0 + button);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pendingDown);
            buttons.UnionWith(pendingButtons);
            pendingDown.Clear();
            pendingButtons.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            buttons.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            pendingDown.Clear();
            pendingButtons.Clear();
            axes.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
