/// <summary>
/// Makes the chat service's event registry.
/// </summary>
internal interface NotificationSourceFactory : IFactory<NotificationSubscription>
{
}
