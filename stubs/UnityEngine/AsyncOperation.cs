// Stand-in for the Unity engine: AsyncOperation, done when the host has loaded the scene it stands for.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_IsDone ? 1f : 0f; } }
    }
}
