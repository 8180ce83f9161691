// Stand-in for the Unity engine: Object, the base of engine objects, with the engine's "fake null"
// (a destroyed object compares equal to null), Destroy at the end of the frame, Instantiate as a clone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;
        internal static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

        int m_InstanceID;
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        public Object() { m_InstanceID = System.Threading.Interlocked.Decrement(ref s_NextInstanceID); }

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public int GetInstanceID() { return m_InstanceID; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive || !yAlive) return xAlive == yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj)) return;
            obj.DestroyNow();
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        // what the end of the frame does with the objects destroyed during it
        internal static void ProcessPendingDestroys(bool all)
        {
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                KeyValuePair<Object, float> entry = s_PendingDestroy[i];
                if (!all && entry.Value > Time.time) continue;
                s_PendingDestroy.RemoveAt(i--);
                if (IsAlive(entry.Key)) entry.Key.DestroyNow();
            }
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return GameObject.Clone(go, null, false, Vector3.zero, Quaternion.identity);
            if (original is Component c) return CloneComponentOwner(c, false, Vector3.zero, Quaternion.identity);
            return original.CloneAsset();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is GameObject go) return GameObject.Clone(go, null, true, position, rotation);
            if (original is Component c) return CloneComponentOwner(c, true, position, rotation);
            return original.CloneAsset();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object CloneComponentOwner(Component c, bool setPose, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject.Clone(c.gameObject, map, setPose, position, rotation);
            return map[c];
        }

        // a copy of an asset that is not a GameObject (material, texture...): its fields as they are
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = System.Threading.Interlocked.Decrement(ref s_NextInstanceID);
            copy.name = name + "(Clone)";
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.s_All)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && Object.IsAlive(c)) return c;
            }
            return null;
        }
    }
}
