/*
 * Client side of a Bolt connection. Connect records the host, sends the connecting events and
 * starts the Bolt client; when Bolt reports that start is done, the stored host and port are
 * joined into an endpoint and dialed. Disconnect sends the room and server disconnect events
 * before dropping the server connection. Both return early when already in the wanted state, and
 * eventDispatcher must be set first.
 */
using Bolt;
using NetworkEvents;
using Svelto.Tasks;

public sealed class NetworkConnectionClientBolt : GlobalEventListener, INetworkConnectionClient
{
	private string                          _hostIp;
	private int                             _hostPort;
    private ICommandDispatcher _eventDispatcher;

    internal ICommandDispatcher eventDispatcher
	{
		set
		{
			_eventDispatcher = value;
		}
	}

	public void Connect( string ip, int port )
	{
		if ( BoltNetwork.isConnected )
		{
			return;
		}

		_hostIp = ip;
		_hostPort = port;

	    _eventDispatcher.Dispatch<NetworkEvent>( NetworkEvent.OnConnectingToServer );
	    _eventDispatcher.Dispatch<NetworkEvent>( NetworkEvent.OnConnectingToRoom );

		Utility.Console.Log("Connecting to " + ip + ":" + port);

		BoltLauncher.StartClient();
	}

	public void Disconnect()
	{
		if ( BoltNetwork.isConnected == false )
		{
			return;
		}

        _eventDispatcher.Dispatch<NetworkEvent>( NetworkEvent.OnDisconnectingFromRoom );
        _eventDispatcher.Dispatch<NetworkEvent>( NetworkEvent.OnDisconnectedFromRoom );
        _eventDispatcher.Dispatch<NetworkEvent>( NetworkEvent.OnDisconnectingFromServer );

		Utility.Console.Log("Disconnecting from server.");

		BoltNetwork.server.Disconnect();
	}

	public override void BoltStartDone()
	{
		Utility.Console.Log("BoltLauncher.StartClient has finished");

		// Relies on Connect having stored the host first; the text is the ip, a colon and the
		// port.
		string endpoint = _hostIp + ":" + _hostPort;

		Utility.Console.Log("Connecting to master server with endpoint: " + endpoint);
		BoltNetwork.Connect(UdpKit.UdpEndPoint.Parse(endpoint));
	}
}
