// Stand-in for the Unity engine: BoxCollider, an oriented box (a swept sphere meets the box grown by its radius).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 HalfExtents
        {
            get
            {
                Vector3 s = Vector3.Scale(size * 0.5f, transform.lossyScale);
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }

        internal override void ShapeBounds(ref Vector3 c, ref Vector3 extents)
        {
            c = transform.TransformPoint(center);
            Quaternion r = transform.rotation;
            Vector3 h = HalfExtents, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            extents = new Vector3(
                Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
                Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z,
                Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
        }

        internal override Vector3 ClosestSurfacePoint(Vector3 point)
        {
            Quaternion r = transform.rotation;
            Vector3 c = transform.TransformPoint(center), h = HalfExtents;
            Vector3 local = Quaternion.Inverse(r) * (point - c);
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + r * local;
        }

        // the box's eight corners in the world
        internal Vector3[] Corners()
        {
            Vector3 c = transform.TransformPoint(center), h = HalfExtents;
            Quaternion r = transform.rotation;
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = c + r * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
            return corners;
        }

        // a point inside the box: how deep it lies under the nearest face, and that face's outward normal
        internal bool Contains(Vector3 point, out Vector3 normal, out float depth)
        {
            Quaternion r = transform.rotation;
            Vector3 h = HalfExtents, local = Quaternion.Inverse(r) * (point - transform.TransformPoint(center));
            normal = Vector3.zero;
            depth = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float d = h[i] - Mathf.Abs(local[i]);
                if (d < 0f) return false;
                if (d >= depth) continue;
                depth = d;
                normal = Vector3.zero;
                normal[i] = local[i] < 0f ? -1f : 1f;
            }
            normal = r * normal;
            return true;
        }

        internal override bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            Quaternion r = transform.rotation, inv = Quaternion.Inverse(r);
            Vector3 c = transform.TransformPoint(center), h = HalfExtents + new Vector3(radius, radius, radius);
            Vector3 o = inv * (ray.origin - c), d = inv * ray.direction;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1E-12f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) { hit = default(RaycastHit); return false; }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tNear) { tNear = t1; axis = i; }
                if (t2 < tFar) tFar = t2;
            }
            if (axis < 0 || tNear > tFar || tNear < 0f) { hit = default(RaycastHit); return false; }
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            return MakeHit(ray, tNear, r * n, radius, maxDistance, out hit);
        }
    }
}
