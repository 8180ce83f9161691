using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class FriendInviteAcceptedHandler : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendInviteEvent
{
	public override SocialEventCode GetEventCode() { return SocialEventCode.FriendInviteAccepted; }
	protected override void HandleSocialEvent(EventData photonEvent)
	{
		// Parameter 1 holds the name of the friend who accepted.
		var friendName = (string) photonEvent.Parameters[(byte) 1];
		var friendCameIn = ChatSessionState.FriendsList.Find(friend => friend.GetText() == friendName);
		if (friendCameIn != null)
		{
			friendCameIn.SetSender(FriendInviteStatus.Accepted);
			friendCameIn.SetActive(true);
		}
		// The event is dispatched even when the name is not in the local friends list.
		var eventArgs = new NamedItems(friendName, ChatSessionState.FriendsList.AsReadOnly());
		Dispatch(eventArgs);
	}
	internal void RegisterCallback(Action<NamedItems> value) { AddListener(value); }
}
