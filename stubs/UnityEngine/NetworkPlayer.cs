// Stand-in for the Unity engine: NetworkPlayer, a legacy network peer.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        readonly string m_IpAddress;

        public NetworkPlayer(string ip, int port) { m_IpAddress = ip; }
        internal NetworkPlayer(string ip) { m_IpAddress = ip; }

        public string ipAddress { get { return m_IpAddress ?? string.Empty; } }
    }
}
