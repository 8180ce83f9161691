/// <summary>
/// Counts the chat lines that came in to notify the player of since the notifications were last
/// cleared.
/// </summary>
internal sealed class ChatHistory
{
    private int unreadCount;

    /// <summary>
    /// A line that is not to be notified leaves the count as it is.
    /// </summary>
    internal void AddLine(bool notifiable)
    {
        if (notifiable)
        {
            unreadCount++;
        }
    }

    internal void ClearUnread()
    {
        unreadCount = 0;
    }
}
