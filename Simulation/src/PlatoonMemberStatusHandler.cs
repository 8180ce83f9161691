/*
 * Reads a member name from event parameter 1 and a queue status from parameter 3. It applies them
 * to the current party when that party is initialized, then dispatches the party to listeners.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonMemberStatusHandler : EventHandlerBase<Party>, IEventHandler<Party>, IEventHandler2, ISocialEventListener
{
	public override SocialEventCode GetEventCode()
	{
		return SocialEventCode.PlatoonMemberStatusChanged;
	}

	protected override void HandleSocialEvent(EventData eventData)
	{
		string memberName = (string)eventData.Parameters[1];
		QueueSlot.QueueStatus status = (QueueSlot.QueueStatus)(int)eventData.Parameters[3];
		if (ChatSessionState.CurrentParty.IsInitialized())
		{
			ChatSessionState.CurrentParty.UpdateMemberState(memberName, status);
		}
		// Dispatch happens even when the party is not initialized. Listeners receive the object
		// that Clone returns, not the shared party instance.
		this.Dispatch((Party)ChatSessionState.CurrentParty.Clone());
	}

	internal void SubscribeStatus(Action<Party> listener)
	{
		this.AddListener(listener);
	}
}
