/// <summary>
/// Handler of a friend leaving the chat with the player: the friend.
/// </summary>
internal interface IMessageHandler2 : IEventHandler<string>, IEventHandler2
{
}
