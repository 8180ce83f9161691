/// <summary>
/// Chat message that is never dropped, unlike messages whose CanStop returns true.
/// </summary>
internal sealed class LocalRequest : ChatMessage
{
    public LocalRequest(string senderName, int senderId, bool isOwn, bool isAdmin, bool isModerator, bool isDeveloper,
        string text, bool isPrivate, ChatChannelKind channelKind, int tier, bool isSystem)
        : base(senderName, senderId, isOwn, isAdmin, isModerator, isDeveloper, text, isPrivate, channelKind, tier, isSystem)
    {
    }

    public override bool CanStop()
    {
        return false;
    }
}
