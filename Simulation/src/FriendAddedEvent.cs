/// <summary>
/// Handler of a friend invite declined: the player who declined and the friend list.
/// </summary>
internal interface FriendAddedEvent : IEventHandler<NamedItems>, IEventHandler2
{
}
