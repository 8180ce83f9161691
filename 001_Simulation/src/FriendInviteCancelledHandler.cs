using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class FriendInviteCancelledHandler : EventHandlerBase<NamedItems>, IEventHandler<NamedItems>, IEventHandler2, FriendUnfriendedEvent
{
	public FriendInviteCancelledHandler()
	{
	}

	public override SocialEventCode EventCode()
	{
		return SocialEventCode.FriendInviteCancelled;
	}

	protected override void OnEventReceived(EventData eventData)
	{
		// Parameter 1 holds the friend id as a string.
		string friendId = (string)eventData.Parameters[1];
		// Only the first pending invite whose text equals the id is removed.
		PayloadEnvelope invite = ChatSessionState.PendingInvites.Find((PayloadEnvelope p) => p.GetText() == friendId);
		if (invite != null)
		{
			ChatSessionState.PendingInvites.Remove(invite);
		}
		// Listeners get a read-only view of the remaining pending invites.
		NamedItems items = new NamedItems(friendId, ChatSessionState.PendingInvites.AsReadOnly());
		this.Broadcast(items);
	}

	internal void AddListener(Action<NamedItems> listener)
	{
		this.RegisterListener(listener);
	}
}
