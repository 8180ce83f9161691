// Stand-in for the Unity engine: the contacts of the physics step. Colliders whose objects listen for
// OnTrigger*/OnCollision* are tested against the others each fixed step (convex overlap found by
// alternating closest points); a pair with at least one rigidbody, not on the same body, that starts,
// keeps or stops overlapping sends Enter, Stay or Exit to both sides (Trigger when either is a trigger).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsContacts
    {
        static readonly string[] Messages = { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit" };
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Previous = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static bool Listens(GameObject go)
        {
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    foreach (string message in Messages)
                        if (mb.FindMessage(message) != null) return true;
            return false;
        }

        static bool Listens(Collider c)
        {
            if (Listens(c.gameObject)) return true;
            Rigidbody body = c.attachedRigidbody;
            return body != null && body.gameObject != c.gameObject && Listens(body.gameObject);
        }

        internal static void Step()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider col && col.enabled && !(col is WheelCollider) && Object.IsAlive(col)) all.Add(col);
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> current = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            foreach (Collider a in all)
            {
                if (!Listens(a)) continue;
                Bounds ab = a.bounds;
                Rigidbody abody = a.attachedRigidbody;
                foreach (Collider b in all)
                {
                    if (a == b) continue;
                    Rigidbody bbody = b.attachedRigidbody;
                    if ((abody == null && bbody == null) || abody == bbody) continue;
                    long key = a.GetInstanceID() < b.GetInstanceID() ? ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID() : ((long)b.GetInstanceID() << 32) ^ (uint)a.GetInstanceID();
                    if (current.ContainsKey(key) || !Intersects(ab, b.bounds) || !Overlaps(a, b)) continue;
                    current[key] = new KeyValuePair<Collider, Collider>(a, b);
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in current)
                Notify(pair.Value.Key, pair.Value.Value, s_Previous.ContainsKey(pair.Key) ? 1 : 0);
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in s_Previous)
                if (!current.ContainsKey(pair.Key)) Notify(pair.Value.Key, pair.Value.Value, 2);
            s_Previous = current;
        }

        internal static void Clear() { s_Previous.Clear(); }

        internal static bool Intersects(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // convex shapes overlap when alternating closest points meet
        static bool Overlaps(Collider a, Collider b)
        {
            Vector3 p = a.bounds.center;
            for (int i = 0; i < 32; i++)
            {
                Vector3 q = b.ClosestSurfacePoint(p), next = a.ClosestSurfacePoint(q);
                if ((next - q).sqrMagnitude < 1E-08f) return true;
                if ((next - p).sqrMagnitude < 1E-12f) return false;
                p = next;
            }
            return false;
        }

        // phase 0 enter, 1 stay, 2 exit
        static void Notify(Collider a, Collider b, int phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // a destroyed collider's pair is left without a point of contact
            Vector3 point = Object.IsAlive(a) && Object.IsAlive(b) ? b.ClosestSurfacePoint(a.bounds.center) : Vector3.zero;
            Send(a, b, trigger, phase, point);
            Send(b, a, trigger, phase, point);
        }

        static void Send(Collider self, Collider other, bool trigger, int phase, Vector3 point)
        {
            if (!Object.IsAlive(self)) return;
            string message = Messages[(trigger ? 0 : 3) + phase];
            object argument = trigger ? (object)other : new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && Object.IsAlive(mb) && mb.isActiveAndEnabled) mb.SendWithArgument(message, argument);
        }
    }
}
