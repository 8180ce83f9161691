// Stand-in for the Unity engine: Animation. Animates nothing; a clip named for the first time gets a state
// (its length settable); Play marks it playing from the start, and it counts as playing until Stop or,
// unless it loops, until its length has passed on the clock.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly Dictionary<AnimationState, float> m_StartedAt = new Dictionary<AnimationState, float>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState(name, new AnimationClip { name = name });
                    m_States[name] = state;
                }
                return state;
            }
        }

        public AnimationClip GetClip(string name) { return this[name].clip; }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States.Values)
                    if (IsPlaying(state)) return true;
                return false;
            }
        }

        bool IsPlaying(AnimationState state)
        {
            float startedAt;
            if (!m_StartedAt.TryGetValue(state, out startedAt)) return false;
            if (state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong || state.wrapMode == WrapMode.ClampForever) return true;
            return (Time.time - startedAt) * state.speed < state.length;
        }

        public bool IsPlaying(string name) { AnimationState state; return m_States.TryGetValue(name, out state) && IsPlaying(state); }

        public bool Play() { return clip != null ? Play(clip.name) : false; }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState other in new List<AnimationState>(m_StartedAt.Keys)) m_StartedAt.Remove(other);
            state.time = 0f;
            state.enabled = true;
            state.weight = 1f;
            m_StartedAt[state] = Time.time;
            return true;
        }

        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState state = this[animation];
            state.weight = targetWeight;
            state.enabled = true;
            if (!m_StartedAt.ContainsKey(state)) m_StartedAt[state] = Time.time;
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States.Values) { state.enabled = false; state.time = 0f; }
            m_StartedAt.Clear();
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            state.enabled = false;
            state.time = 0f;
            m_StartedAt.Remove(state);
        }

        public void Rewind() { foreach (AnimationState state in m_States.Values) Rewind(state.name); }

        public void Rewind(string name)
        {
            AnimationState state = this[name];
            state.time = 0f;
            if (m_StartedAt.ContainsKey(state)) m_StartedAt[state] = Time.time;
        }
    }
}
