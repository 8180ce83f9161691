/// <summary>
/// Handler of a friend removing the player: that friend and the friend list.
/// </summary>
internal interface FriendBlockedEvent : IEventHandler<NamedItems>, IEventHandler2
{
}
