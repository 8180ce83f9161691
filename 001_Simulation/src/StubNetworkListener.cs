using PlayerEvriVex;

/// <summary>
/// Listener that RoomManager subscribes to the room connection: it notes the type of every
/// message the room sends in the log.
/// </summary>
internal sealed class StubNetworkListener
{
	public void ConfigMessageHandler(object sender, Message message)
	{
		Utility.Console.Log(message.Type);
	}
}
