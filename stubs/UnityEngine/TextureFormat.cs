// Stand-in for the Unity engine: TextureFormat.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        ARGB32 = 5
    }
}
