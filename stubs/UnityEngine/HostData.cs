// Stand-in for the Unity engine: HostData, a legacy master-server entry.
namespace UnityEngine
{
    public sealed class HostData
    {
        public string gameName { get; set; }
        public string[] ip { get; set; }
        public int port { get; set; }
    }
}
