// Stand-in for the Unity engine: WaitForEndOfFrame, resumes a coroutine at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
