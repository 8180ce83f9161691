// Stand-in for the Unity engine: Random, seedable for determinism (float ranges include max, int ranges exclude it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);

        public static int seed { set { s_Random = new System.Random(value); } }
        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = insideUnitSphere; } while (v.sqrMagnitude < 1E-06f);
                return v.normalized;
            }
        }

        public static Quaternion rotation
        {
            get
            {
                Quaternion q;
                float n;
                do { q = new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); n = Quaternion.Dot(q, q); } while (n > 1f || n < 1E-06f);
                return Quaternion.Normalize(q);
            }
        }
    }
}
