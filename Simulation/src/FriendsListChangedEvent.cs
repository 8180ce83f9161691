/// <summary>
/// Handler of a friend going on- or offline: the friend list.
/// </summary>
internal interface FriendsListChangedEvent : IEventHandler<System.Collections.Generic.IList<PayloadEnvelope>>, IEventHandler2
{
}
