/// <summary>
/// Handler of a friend invite received: the inviter and the friend list.
/// </summary>
internal interface FriendsUpdatedEvent : IEventHandler<NamedItems>, IEventHandler2
{
}
