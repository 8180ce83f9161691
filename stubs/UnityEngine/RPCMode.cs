// Stand-in for the Unity engine: RPCMode.
namespace UnityEngine
{
    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        All = 2
    }
}
