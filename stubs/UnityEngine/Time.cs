// Stand-in for the Unity engine: Time, from the host's deterministic clock (a fixed step per frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_LevelLoadTime;
        internal static int s_FrameCount;
        static float s_FixedDeltaTime = 0.02f;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { if (value > 0f) s_FixedDeltaTime = value; } }
        public static float realtimeSinceStartup { get { return s_Time; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }
    }
}
