/*
 * Streams each received rigidbody state as serialized bytes to the server, and skips it when no
 * server connection exists.
 */
using Bolt;

internal sealed class RobotMotionStreamer : WorldRegistry
{
    void WorldRegistry.Receive(NetworkRigidbodyState streamContainer)
    {
        if (BoltNetwork.server != null)
        {
            BoltNetwork.server.StreamBytes(global::RobotStreamContainerBolt.RobotMotionChannel, streamContainer.Serialize());
        }
    }
}
