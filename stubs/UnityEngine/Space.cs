// Stand-in for the Unity engine: Space, the frame of a transform operation.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
