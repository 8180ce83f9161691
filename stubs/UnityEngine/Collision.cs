// Stand-in for the Unity engine: Collision, what OnCollision* messages receive.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }
}
