/// <summary>
/// The social service's event registry the friends and platoon code listens through.
/// </summary>
internal interface FriendsFacade : IListenerFactory
{
    bool IsConnected();

    /// <summary>
    /// The handler runs each time the social connection is ready again.
    /// </summary>
    void SetReconnectHandler(System.Action handler);
}
