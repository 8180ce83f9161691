/// <summary>
/// Supplies the FriendEventRegistry used to bind and unbind event handlers.
/// </summary>
internal interface IEventBinderProvider
{
    FriendEventRegistry GetEventBinder();
}
