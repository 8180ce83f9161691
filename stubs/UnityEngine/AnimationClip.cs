// Stand-in for the Unity engine: AnimationClip, its length settable.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
}
