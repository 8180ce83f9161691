/// <summary>
/// Takes a player off the player's chat list (chat operation 12).
/// </summary>
internal sealed class ChatFriendRemoveRequest : ChatListRequest, FriendRemoveRequest
{
    protected override byte GetOperationCode()
    {
        return 12;
    }
}
