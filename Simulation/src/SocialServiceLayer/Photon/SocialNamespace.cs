/*
 * Holds the byte codes for the social service over Photon: friend, platoon, settings and chat
 * operations, the parameter keys their payloads use, and a type code for friends. Operations are
 * grouped in ranges, with friends from 0, platoons from 10, settings at 24 and chat at 30.
 */
namespace SocialServiceLayer.Photon
{
    public enum SocialOperationCode : byte
    {
        InviteFriend = 0,
        AcceptFriend = 1,
        DeclineFriend = 2,
        RemoveFriend = 3,
        RequestFriendList = 4,
        CancelInvite = 5,

        InviteToPlatoon = 10,
        AcceptPlatoonInvite = 11,
        DeclinePlatoonInvite = 12,
        LeavePlatoon = 13,
        KickFromPlatoon = 14,
        /// <summary>
        /// Code 15 is skipped, so no operation uses it.
        /// </summary>
        SetPlatoonIdealLobby = 16,
        SetPlatoonMemberStatus = 17,
        GetPlatoonData = 18,
        GetPlatoonInvites = 19,
        DeclineAllPlatoonInvites = 20,
        GetSettings = 24,
        SetSetting = 25,

        // Chat related operations
        StartFriendChat = 30
    }

    public enum SocialParameterCode : byte
    {
        Guid = 0,
        UserName = 1,
        IsOnline = 2,
        Status = 3,
        Count = 4,
        FriendList = 5,
        /// <summary>
        /// Code 6 is skipped in the parameter keys.
        /// </summary>
        UserList = 7,
        UserExists = 8,
        InviteAccepted = 10,
        InQueue = 11,
        UserName2 = 12,
        IdealLobby = 14,
        HasPremium = 15,
        PlatoonId = 16,
        PlatoonLeader = 17,
        StatusList = 18,
        Settings = 30
    }

    public enum SocialTypeCode : byte
    {
        Friend = 0,
    }
}
