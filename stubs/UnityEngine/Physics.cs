// Stand-in for the Unity engine: Physics. Queries (raycasts, sphere casts, overlaps) run against the box,
// sphere and capsule colliders of the live objects, filtered by layer mask, nearest hit first. The step
// integrates the rigidbodies' forces and gravity and rests their box colliders on the static ones.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
        {
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Collider col = c as Collider;
                    if (col == null || !col.enabled || col is WheelCollider) continue;
                    if (col.isTrigger && !hitTriggers) continue;
                    yield return col;
                }
            }
        }

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1E-12f) return hits;
            Ray ray = new Ray(origin, direction);
            foreach (Collider c in Colliders(layerMask, triggers))
            {
                RaycastHit hit;
                if (c.Cast(ray, radius, maxDistance, out hit)) hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(origin, direction, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).Count > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, maxDistance, layerMask); }

        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(origin, direction, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray(); }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return SphereCast(origin, radius, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return SphereCast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
                if ((c.ClosestSurfacePoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius) { return CheckSphere(position, radius, DefaultRaycastLayers); }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }

        // one fixed step of the rigidbodies, their rest on the static boxes, then their contacts
        internal static void Simulate(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<BoxCollider> statics = new List<BoxCollider>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Rigidbody body && Object.IsAlive(body)) bodies.Add(body);
                    if (c is BoxCollider box && box.enabled && !box.isTrigger && Object.IsAlive(box) && box.attachedRigidbody == null) statics.Add(box);
                }
            }
            foreach (Rigidbody body in bodies)
            {
                body.Step(dt);
                body.Rest(statics);
            }
            PhysicsContacts.Step();
        }
    }
}
