// Stand-in for the EasyAntiCheat client SDK: the runtime's connection states.
namespace EasyAntiCheat.Client
{
    public enum ConnectionStatus
    {
        Disconnected,
        Connected,
        Failed
    }
}
