// Stand-in for the Unity engine: AnimationCurve, Hermite evaluation over its keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value ?? new Keyframe[0]; } }
        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe k0 = m_Keys[i], k1 = m_Keys[i + 1];
                if (time > k1.time) continue;
                float dt = k1.time - k0.time;
                if (dt <= 0f) return k1.value;
                float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                    + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
            }
            return last.value;
        }
    }
}
