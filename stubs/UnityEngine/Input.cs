// Stand-in for the Unity engine: Input, fed by the host or a test (EngineHost.SetKey, SetMouseButton,
// SetMousePosition, SetAxis). "Down" and "Up" hold for the frame after the change; mouse button n is
// also the key Mouse0 + n, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_Down.Add(key);
            else if (!down && s_Held.Remove(key)) s_Up.Add(key);
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            s_Held.Clear();
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
        }
    }
}
