// Stand-in for the Unity engine: Random, seedable for determinism (float ranges include max, int ranges exclude it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        public static float value { get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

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
