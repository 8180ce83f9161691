/// <summary>
/// One entry of a player's request history, as PendingQueues keeps it (20 per player).
/// </summary>
internal sealed class ConnectionRequest : PlayerHistoryFrame
{
}
