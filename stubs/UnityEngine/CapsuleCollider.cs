// Stand-in for the Unity engine: CapsuleCollider (direction 0, 1, 2 = the local x, y, z axis).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        // the capsule's segment ends and radius in world space
        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = Mathf.Abs(s[direction < 0 || direction > 2 ? 1 : direction]);
            r = radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z));
            float half = Mathf.Max(height * axisScale * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center), dir = transform.rotation * axis;
            a = c - dir * half;
            b = c + dir * half;
        }

        internal override void ShapeBounds(ref Vector3 c, ref Vector3 extents)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            c = (a + b) * 0.5f;
            Vector3 d = b - c;
            extents = new Vector3(Mathf.Abs(d.x) + r, Mathf.Abs(d.y) + r, Mathf.Abs(d.z) + r);
        }

        internal override Vector3 ClosestSurfacePoint(Vector3 point)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            Vector3 onAxis = ClosestOnSegment(a, b, point), d = point - onAxis;
            return d.sqrMagnitude <= r * r ? point : onAxis + d.normalized * r;
        }

        internal override bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            Vector3 a, b;
            float r;
            Segment(out a, out b, out r);
            r += radius;
            hit = default(RaycastHit);
            if ((ClosestOnSegment(a, b, ray.origin) - ray.origin).sqrMagnitude <= r * r) return false;
            float best = -1f;
            foreach (Vector3 end in new[] { a, b })
            {
                float t = RaySphere(ray, end, r);
                if (t >= 0f && (best < 0f || t < best)) best = t;
            }
            Vector3 axis = b - a;
            float len = axis.magnitude;
            if (len > 1E-06f)
            {
                Vector3 d = axis / len, m = ray.origin - a, v = ray.direction;
                Vector3 vp = v - d * Vector3.Dot(v, d), mp = m - d * Vector3.Dot(m, d);
                float qa = vp.sqrMagnitude, qb = 2f * Vector3.Dot(mp, vp), qc = mp.sqrMagnitude - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1E-12f && disc >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    float along = Vector3.Dot(m + v * t, d);
                    if (t >= 0f && along >= 0f && along <= len && (best < 0f || t < best)) best = t;
                }
            }
            if (best < 0f) return false;
            Vector3 p = ray.GetPoint(best);
            return MakeHit(ray, best, (p - ClosestOnSegment(a, b, p)).normalized, radius, maxDistance, out hit);
        }
    }
}
