/// <summary>
/// Byte-sized states numbered InviteSent 0 through None 3, so a default field holds InviteSent, not
/// None.
/// </summary>
internal enum FriendInviteStatus : byte
{
    InviteSent,
    InvitePending,
    Accepted,
    None
}
