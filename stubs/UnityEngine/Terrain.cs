// Stand-in for the Unity engine: Terrain, a flat ground at its object's height.
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get { return FindObjectOfType<Terrain>(); } }

        // the height of the ground under a point, relative to the terrain's position
        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }
}
