/// <summary>
/// The social service's event registry the friends and platoon code listens through.
/// </summary>
internal interface FriendsFacade : IListenerFactory
{
}
