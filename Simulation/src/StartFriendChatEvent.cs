/// <summary>
/// Handler of a friend starting a chat: the friend.
/// </summary>
internal interface StartFriendChatEvent : IEventHandler<string>, IEventHandler2
{
}
