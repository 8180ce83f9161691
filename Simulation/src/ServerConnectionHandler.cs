/// <summary>
/// Starts and stops a Bolt server and turns connection changes into dispatched network events.
/// Every method dispatches its event after the Bolt or connection step. A connecting player also
/// gets an event sent directly, carrying its own connection id.
/// </summary>
internal sealed class ServerConnectionHandler : IConnectionStatusHandlerServer, INetworkConnectionServer
{
    ICommandDispatcher _commandDispatcher;
    NetworkEventDispatcher3 _networkEventDispatcher;

    public ServerConnectionHandler(ICommandDispatcher commandDispatcher, NetworkEventDispatcher3 networkEventDispatcher)
    {
        _commandDispatcher = commandDispatcher;
        _networkEventDispatcher = networkEventDispatcher;
    }

    public void StartServer(int connections, int port, bool useNat)
    {
        Utility.Console.Log("StartServer");
        // Only the port reaches Bolt; the connections and useNat arguments are not used.
        BoltLauncher.StartServer(port);
        _commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnServerStarted);
    }

    public void StopServer()
    {
        Utility.Console.Log("StopServer");
        BoltLauncher.Shutdown();
        _commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnServerStopped);
    }

    public void OnPlayerConnected(int connectionId)
    {
        _commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnPlayerConnectedToServer);
        // The connected player is sent its own connection id, so it can know its index in the
        // room.
        _networkEventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.OnConnectedToRoom, connectionId, new ValueSerializer(connectionId));
    }

    public void OnPlayerDisconnected(int connectionId)
    {
        // The disconnect event carries the connection id so handlers can tell which player left.
        _commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnPlayerDisconnectedFromServer, new IndexEventArgs(connectionId));
    }
}
