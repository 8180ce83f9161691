// Stand-in for the EasyAntiCheat client SDK: the runtime's connection state.
namespace EasyAntiCheat.Client
{
    public sealed class RuntimeConnection
    {
        public ConnectionStatus Status { get; internal set; } = ConnectionStatus.Disconnected;

        public string StatusMessage { get; internal set; }
    }
}
