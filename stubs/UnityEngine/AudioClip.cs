// Stand-in for the Unity engine: AudioClip.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }
}
