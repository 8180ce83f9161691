// Stand-in for the Unity engine: Coroutine, and the scheduler that runs coroutines each frame.
// A coroutine waits on what it yields: null (the next frame), WaitForSeconds (the clock), WaitForFixedUpdate,
// WaitForEndOfFrame, a nested enumerator or coroutine (until it ends), WWW and AsyncOperation (until done).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_ResumeAt;
        int m_YieldFrame;
        internal bool m_Done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_Running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            m_Done = true;
            s_Running.Remove(this);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (c.m_Owner == owner && c.m_Stack.Count > 0 && c.m_Stack.ToArray()[c.m_Stack.Count - 1] == routine) c.Stop();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running.ToArray())
                if (ReferenceEquals(c.m_Owner, owner)) c.Stop();
        }

        internal static void Clear() { s_Running.Clear(); }

        // runs the coroutine until it yields something to wait on, or ends
        void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, m_Owner);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = yielded;
                m_YieldFrame = Time.frameCount;
                if (yielded is WaitForSeconds wait) m_ResumeAt = Time.time + wait.m_Seconds;
                return;
            }
        }

        bool Ready(Phase phase)
        {
            object wait = m_Wait;
            if (wait is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update || Time.frameCount <= m_YieldFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= m_ResumeAt;
            if (wait is Coroutine other) return other.m_Done;
            if (wait is WWW www) return www.isDone;
            if (wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // resumes the coroutines whose wait is over at this point of the frame
        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                if (!Object.IsAlive(c.m_Owner) || c.m_Owner.gameObject == null || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                if (c.Ready(phase)) c.Step();
            }
        }
    }
}
