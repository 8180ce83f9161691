/// <summary>
/// The chat service's event registry the notice commands listen through.
/// </summary>
internal interface NotificationSubscription : IListenerFactory
{
}
