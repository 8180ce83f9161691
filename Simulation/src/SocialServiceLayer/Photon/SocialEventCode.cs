/*
 * The byte codes of the events the social service pushes: friends from 0, platoons from 10 and the
 * friend chat at 30, in the ranges of the operations.
 */
namespace SocialServiceLayer.Photon
{
    public enum SocialEventCode : byte
    {
        FriendInviteReceived = 0,
        FriendInviteAccepted = 1,
        FriendInviteDeclined = 2,
        FriendRemoved = 3,
        FriendInviteCancelled = 5,
        FriendStatusChanged = 6,
        FriendListRefreshed = 7,

        PlatoonInviteReceived = 10,
        PlatoonMemberAdded = 11,
        PlatoonInviteCancelled = 12,
        PlatoonMemberLeft = 13,
        PlatoonDisbanded = 14,
        PlatoonLeaderChanged = 15,
        PlatoonIdealLobbyChanged = 16,
        PlatoonMemberStatusChanged = 17,
        PlatoonRefreshed = 18,

        StartFriendChat = 30
    }
}
