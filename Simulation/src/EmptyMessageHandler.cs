/*
 * Handles event code 4 by invoking the callback with an empty string and ignoring the event's
 * data.
 */
using ExitGames.Client.Photon;

internal sealed class EmptyMessageHandler : ActionSourceBase<string>, IEventHandler<string>, IEventHandler2, bcv
{
	public override int GetEventCode()
	{
		return 4;
	}

	protected override void HandleEventData(EventData eventData)
	{
		string value = string.Empty;
		this.InvokeCallback(value);
	}
}
