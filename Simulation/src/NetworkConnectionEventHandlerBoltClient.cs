/*
 * Passes Bolt's disconnect and failed-connect callbacks to the connection status handler, which
 * must be set before either fires. A failed connect passes an empty reason.
 */
using Bolt;
using UdpKit;

public sealed class NetworkConnectionEventHandlerBoltClient : GlobalEventListener
{
    private IConnectionStatusHandlerClient _connectionStatusHandler;

    public IConnectionStatusHandlerClient connectionStatusHandler
    {
        private get { return _connectionStatusHandler; }

        set { _connectionStatusHandler = value; }
    }

    public override void Disconnected(BoltConnection connection)
    {
        connectionStatusHandler.OnDisconnected();
    }

    public override void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
    {
        connectionStatusHandler.OnConnectionFailed(string.Empty);
    }
}
