// Stand-in for the Unity engine: TrailRenderer, draws nothing.
namespace UnityEngine
{
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
