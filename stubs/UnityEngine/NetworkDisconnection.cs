// Stand-in for the Unity engine: NetworkDisconnection.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }
}
