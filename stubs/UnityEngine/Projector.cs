// Stand-in for the Unity engine: Projector, projects nothing.
namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        public int ignoreLayers { get; set; }
    }
}
