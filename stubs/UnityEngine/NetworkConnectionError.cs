// Stand-in for the Unity engine: NetworkConnectionError.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15
    }
}
