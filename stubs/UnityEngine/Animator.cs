// Stand-in for the Unity engine: Animator, animates nothing; holds its parameters and the state played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        AnimatorStateInfo m_State;

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { bool value; return m_Bools.TryGetValue(name, out value) && value; }
        public void Play(string stateName) { m_State = new AnimatorStateInfo(stateName.GetHashCode(), 0f); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_State; }
    }
}
