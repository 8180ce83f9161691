// Stand-in for the Unity engine: Screen, its size set by SetResolution (the host or a test).
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return 96f; } }
        public static Resolution[] resolutions { get { return new[] { new Resolution { width = s_Width, height = s_Height } }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
