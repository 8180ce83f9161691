/*
 * Handles the social event for a cancelled friend invite. It reads the friend id from parameter 1,
 * removes the matching entry from the shared friends list, and dispatches the id with a read-only
 * view of the updated list.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendInviteCancelledHandler : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendUnfriendedEvent
{
	public FriendInviteCancelledHandler()
	{
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.FriendInviteCancelled;
	}

	protected override void HandleSocialEvent(EventData eventData)
	{
		string friendId = (string)eventData.Parameters[1];
		// Entries match on their text, and only the first match is removed; when nothing matches,
		// the event is still dispatched.
		PayloadEnvelope invite = ChatSessionState.FriendsList.Find((PayloadEnvelope p) => p.GetText() == friendId);
		if (invite != null)
		{
			ChatSessionState.FriendsList.Remove(invite);
		}
		NamedItems items = new NamedItems(friendId, ChatSessionState.FriendsList.AsReadOnly());
		this.Dispatch(items);
	}

	internal void AddListener(Action<NamedItems> listener)
	{
		base.AddListener(listener);
	}
}
