/// <summary>
/// Passes the given handler factory and the session from the SessionManager singleton to its base
/// class.
/// </summary>
sealed class BoundServiceRelay : NetworkEventHandler, FriendEventRegistry, NotificationSubscription, IListenerFactory
{
    public BoundServiceRelay(IHandlerFactory2 handlerFactory)
        : base(handlerFactory, SessionManager.GetInstance().GetSession())
    {
    }
}
