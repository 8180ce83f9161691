/// <summary>
/// Adds a player to the player's chat list (chat operation 11).
/// </summary>
internal sealed class ChatFriendAddRequest : ChatListRequest, FriendAddRequest
{
    protected override byte GetOperationCode()
    {
        return 11;
    }
}
