/// <summary>
/// Handler of the friend list sent anew by the server.
/// </summary>
internal interface FriendsRefreshedEvent : IEventHandler<System.Collections.Generic.IList<PayloadEnvelope>>, IEventHandler2
{
}
