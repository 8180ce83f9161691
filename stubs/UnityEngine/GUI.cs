// Stand-in for the Unity engine: GUI (immediate-mode), draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
    }
}
