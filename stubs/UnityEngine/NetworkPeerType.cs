// Stand-in for the Unity engine: NetworkPeerType.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }
}
