// Stand-in for the Unity engine: Network, the legacy networking. No legacy server exists here: a connection
// is never made, so the peer stays disconnected with no connections.
namespace UnityEngine
{
    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer("127.0.0.1"); } }
        public static NetworkPeerType peerType { get { return NetworkPeerType.Disconnected; } }
        public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
        public static float sendRate { get; set; } = 15f;

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            Debug.LogWarning("legacy network connection to " + IP + ":" + remotePort + " is not available");
            return NetworkConnectionError.ConnectionFailed;
        }

        public static void Disconnect() { }
    }
}
