using PlayerEvriVex;

/// <summary>
/// Listener that RoomManager subscribes to the room connection: it notes the type of every
/// message the room sends in the log, and the reason when the room disconnects.
/// </summary>
internal sealed class StubNetworkListener : ActionHandler
{
	public void ConfigMessageHandler(object sender, Message message)
	{
		Utility.Console.Log(message.Type);
	}

	public void OnConnectionEvent(object sender, string message)
	{
		Utility.Console.Log(message);
	}
}
