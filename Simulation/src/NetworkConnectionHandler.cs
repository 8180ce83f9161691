/// <summary>
/// Reports connection state by dispatching a NetworkEvent command and logging a lookup string for
/// each change. Connect performs its steps in a fixed order: it dispatches the connecting-to-server
/// and connecting-to-room events, logs, runs NotifyServerConnected to dispatch the
/// connected-to-server event, and finally sends the room-connected event to player 255 through the
/// event dispatcher. Disconnect just delegates to OnDisconnected. The failure and loss callbacks
/// each dispatch one event of their own, and OnConnectionFailed is the only method that passes an
/// argument with its event, the reason string.
/// </summary>
internal sealed class NetworkConnectionHandler : IConnectionStatusHandlerClient, INetworkConnectionClient
{
    private ICommandDispatcher commandDispatcher;
    private NetworkEventDispatcher3 eventDispatcher;

    public NetworkConnectionHandler(ICommandDispatcher commandDispatcher, NetworkEventDispatcher3 eventDispatcher)
    {
        this.commandDispatcher = commandDispatcher;
        this.eventDispatcher = eventDispatcher;
    }

    public void Connect(string host, int port)
    {
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToServer);
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToRoom);
        Utility.Console.Log(ResourceStrings.Lookup(-700066401));
        NotifyServerConnected();
        // Player id 255 is both the target and the one-byte payload of the room-connected event.
        ValueSerializer payload = new ValueSerializer(255);
        eventDispatcher.SendEventToPlayer(NetworkEvents.NetworkEvent.OnConnectedToRoom, 255, payload);
    }

    public void Disconnect()
    {
        OnDisconnected();
    }

    public void NotifyServerConnected()
    {
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectedToServer);
        Utility.Console.Log(ResourceStrings.Lookup(-700066421));
    }

    public void OnConnectionFailed(string reason)
    {
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnFailedToConnectToServer, new object[] { reason });
        Utility.Console.Log(ResourceStrings.Lookup(-700066335));
    }

    public void OnConnectionLost()
    {
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectionLost);
        Utility.Console.Log(ResourceStrings.Lookup(-700066343));
    }

    public void OnDisconnected()
    {
        commandDispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectedFromServer);
        Utility.Console.Log(ResourceStrings.Lookup(-700066509));
    }
}
