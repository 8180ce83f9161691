// Stand-in for the Unity engine: Debug, logs to the console, to the host's log and to
// Application.logMessageReceivedThreaded. Drawing helpers draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { Application.Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Application.Write(LogType.Log, message); }
        public static void LogWarning(object message) { Application.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Application.Write(LogType.Warning, message); }
        public static void LogError(object message) { Application.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Application.Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Application.WriteException(exception); }
        public static void LogException(Exception exception, Object context) { Application.WriteException(exception); }

        public static void Assert(bool condition) { if (!condition) Application.Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Application.Write(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) Application.Write(LogType.Assert, message); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
