namespace Serializer
{
    /// <summary>
    /// Names of the Bolt stream channels: robot motion (unreliable) and race events (reliable).
    /// </summary>
    public static class Constants
    {
        public const string ROBOT_STREAM_CHANNEL = "RobotStream";
        public const string RELIABLE_RACE_EVENT_STREAM_CHANNEL = "ReliableRaceEventStream";
    }
}
