/// <summary>
/// Handler of a friend starting a chat: the friend.
/// </summary>
internal interface adg : IEventHandler<string>, IEventHandler2
{
}
