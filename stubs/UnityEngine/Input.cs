// Stand-in for the Unity engine: Input, fed by the host or a test (EngineHost.SetKey, SetMouseButton,
// SetMousePosition, SetAxis). "Down" and "Up" hold for the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly bool[] s_Mouse = new bool[7];
        static readonly bool[] s_MouseDown = new bool[7];
        static readonly bool[] s_MouseUp = new bool[7];
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool anyKey
        {
            get
            {
                if (s_Held.Count > 0) return true;
                foreach (bool b in s_Mouse) if (b) return true;
                return false;
            }
        }

        public static bool anyKeyDown
        {
            get
            {
                if (s_Down.Count > 0) return true;
                foreach (bool b in s_MouseDown) if (b) return true;
                return false;
            }
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return button >= 0 && button < s_Mouse.Length && s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < s_Mouse.Length && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < s_Mouse.Length && s_MouseUp[button]; }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_Down.Add(key);
            else if (!down && s_Held.Remove(key)) s_Up.Add(key);
        }

        internal static void SetMouseButton(int button, bool down)
        {
            if (s_Mouse[button] == down) return;
            s_Mouse[button] = down;
            if (down) s_MouseDown[button] = true;
            else s_MouseUp[button] = true;
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < s_Mouse.Length; i++) s_MouseDown[i] = s_MouseUp[i] = false;
        }

        internal static void Clear()
        {
            EndFrame();
            s_Held.Clear();
            for (int i = 0; i < s_Mouse.Length; i++) s_Mouse[i] = false;
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
        }
    }
}
