// Stand-in for the Unity engine: StackTraceUtility.
namespace UnityEngine
{
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
    }
}
