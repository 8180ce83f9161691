/// <summary>
/// Handler of a friend invite accepted: the friend and the friend list.
/// </summary>
internal interface FriendInviteEvent : IEventHandler<NamedItems>, IEventHandler2
{
}
