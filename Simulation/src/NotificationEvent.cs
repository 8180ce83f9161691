/// <summary>
/// Handler of a sanction or note put on the player: the notice.
/// </summary>
internal interface NotificationEvent : IEventHandler<StampedMessage>, IEventHandler2
{
}
