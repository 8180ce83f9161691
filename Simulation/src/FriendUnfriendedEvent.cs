/// <summary>
/// Handler of a friend invite cancelled by its sender: the sender and the friend list.
/// </summary>
internal interface FriendUnfriendedEvent : IEventHandler<NamedItems>, IEventHandler2
{
}
