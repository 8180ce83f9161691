using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// A friend went on- or offline (parameter 1 the friend, 2 whether online): the friend's entry
/// follows and listeners get the friend list.
/// </summary>
internal sealed class FriendStatusChangedHandler : EventHandlerBase<IList<PayloadEnvelope>>, FriendsListChangedEvent
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.FriendStatusChanged;
    }

    protected override void HandleSocialEvent(EventData eventData)
    {
        string friendName = (string)eventData.Parameters[1];
        PayloadEnvelope friend = ChatSessionState.FriendsList.Find(entry => entry.GetText() == friendName);
        if (friend != null)
        {
            friend.SetActive((bool)eventData.Parameters[2]);
        }
        Dispatch(ChatSessionState.FriendsList.AsReadOnly());
    }
}
