// Stand-in for the Unity engine: NetworkViewID.
namespace UnityEngine
{
    public struct NetworkViewID
    {
    }
}
