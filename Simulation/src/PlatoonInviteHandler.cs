/*
 * Handles the platoon-member-added social event by recording an invited slot in the current party
 * and passing listeners a copy of that party.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonInviteHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, ISocialHandler
{
	public PlatoonInviteHandler() : base()
	{
	}

	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.PlatoonMemberAdded;
	}

	protected override void HandleSocialEvent(EventData eventData)
	{
		string userName = (string)eventData.Parameters[1];
		ChatSessionState.CurrentParty.AddMember(new QueueSlot(userName, QueueSlot.QueueStatus.Invited));
		// A clone is dispatched so listeners do not hold the live party object.
		base.Dispatch((Party)ChatSessionState.CurrentParty.Clone());
	}

	internal void SubscribeToInvites(Action<Party> listener)
	{
		base.AddListener(listener);
	}
}
