/// <summary>
/// Handles a ChatMessage2 with an untyped context object.
/// </summary>
internal interface IMessageHandler
{
	void HandleMessage(ChatMessage2 message, object context);
}
