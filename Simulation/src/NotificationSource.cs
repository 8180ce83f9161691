using Svelto.IoC;

/// <summary>
/// Makes the chat service's event registry over the chat events' handler factory.
/// </summary>
internal sealed class NotificationSource : NotificationSourceFactory
{
    [Inject]
    internal ContextInterface HandlerFactory { private get; set; }

    public NotificationSubscription Create()
    {
        return new BoundServiceRelay(HandlerFactory);
    }
}
