// Stand-in for the Unity engine: PhysicMaterial, holds its values.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }

        public float dynamicFriction { get; set; } = 0.6f;
    }
}
