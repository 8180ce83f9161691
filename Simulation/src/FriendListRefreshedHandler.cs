using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// The server sent the friend list anew (parameter 5): it replaces the session's list and
/// listeners get it.
/// </summary>
internal sealed class FriendListRefreshedHandler : EventHandlerBase<IList<PayloadEnvelope>>, FriendsRefreshedEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendListRefreshed;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        ChatSessionState.FriendsList = new List<PayloadEnvelope>();
        foreach (byte[] entry in (byte[][])eventData.Parameters[5])
        {
            ChatSessionState.FriendsList.Add((PayloadEnvelope)PayloadEnvelope.Deserialize(entry));
        }
        Dispatch(ChatSessionState.FriendsList.AsReadOnly());
    }
}
