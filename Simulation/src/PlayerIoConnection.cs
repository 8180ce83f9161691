using PlayerEvriVex;

/// <summary>
/// Thin wrapper over one Player.IO connection and its client.
/// </summary>
internal sealed class PlayerIoConnection
{
	Connection _connection;
	Client _client;

	public PlayerIoConnection(Connection connection, Client client)
	{
		_connection = connection;
		_client = client;
	}

	public Client GetClient()
	{
		return _client;
	}

	public void AddMessageHandler(MessageReceivedEventHandler handler)
	{
		_connection.AddOnMessage(handler);
	}

	public void AddDisconnectHandler(DisconnectEventHandler handler)
	{
		_connection.AddOnDisconnect(handler);
	}

	/// <summary>
	/// Removal unsubscribes from the events directly, while adding goes through AddOn methods.
	/// </summary>
	public void RemoveMessageHandler(MessageReceivedEventHandler handler)
	{
		_connection.OnMessage -= handler;
	}

	public void RemoveDisconnectHandler(DisconnectEventHandler handler)
	{
		_connection.OnDisconnect -= handler;
	}

	public void SendMessage(string type, object[] parameters)
	{
		_connection.Send(type, parameters);
	}

	public void SendMessage(Message message)
	{
		_connection.Send(message);
	}

	public void Disconnect()
	{
		// Skips the call when already disconnected or never connected.
		if (_connection != null && _connection.Connected)
		{
			_connection.Disconnect();
		}
	}
}
