// Stand-in for the Unity engine: BitStream, the legacy networking's serialization stream (passed through only).
namespace UnityEngine
{
    public sealed class BitStream
    {
    }
}
