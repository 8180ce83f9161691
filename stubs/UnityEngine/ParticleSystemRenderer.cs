// Stand-in for the Unity engine: ParticleSystemRenderer, draws nothing.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
