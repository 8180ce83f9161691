// Stand-in for the Unity engine: SkinnedMeshRenderer, draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
