/// <summary>
/// Handler of a friend starting a chat with the player: the friend.
/// </summary>
internal interface ServiceMapping : IEventHandler<string>, IEventHandler2
{
}
