// Stand-in for the Unity engine: ContactPoint.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }
}
