// Stand-in for the Unity engine: LensFlare, draws nothing.
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }
}
