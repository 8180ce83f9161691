// Stand-in for the Unity engine: RenderSettings, holds its values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
