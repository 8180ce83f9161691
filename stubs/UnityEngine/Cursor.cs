// Stand-in for the Unity engine: Cursor, holds its values.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        // what the last SetCursor set (there is no screen to draw it on)
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static CursorMode mode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }
}
