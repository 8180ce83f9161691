// Stand-in for the Unity engine: SphereCollider.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * MaxAbs(MaxAbs(s.x, s.y), s.z); }
        }

        internal override void ShapeBounds(ref Vector3 c, ref Vector3 extents)
        {
            c = WorldCenter;
            float r = WorldRadius;
            extents = new Vector3(r, r, r);
        }

        internal override Vector3 ClosestSurfacePoint(Vector3 point)
        {
            Vector3 c = WorldCenter, d = point - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? point : c + d.normalized * r;
        }

        internal override bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            Vector3 c = WorldCenter;
            float t = RaySphere(ray, c, WorldRadius + radius);
            return MakeHit(ray, t, (ray.GetPoint(t) - c).normalized, radius, maxDistance, out hit);
        }
    }
}
