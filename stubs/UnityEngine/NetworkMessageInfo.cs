// Stand-in for the Unity engine: NetworkMessageInfo, who sent an RPC.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender { get; internal set; }
    }
}
