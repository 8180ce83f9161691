/// <summary>
/// Handles Photon events with code 5 by reading the int stored under parameter key 8 and passing it
/// to InvokeCallback.
/// </summary>
internal sealed class IntEventHandler : ActionSourceBase<int>, IEventHandler<int>, IEventHandler2, IEventReceiver
{
	public override int GetEventCode()
	{
		return 5;
	}

	protected override void HandleEventData(ExitGames.Client.Photon.EventData photonEvent)
	{
		var message = (int)((System.Collections.Generic.Dictionary<byte, object>)photonEvent.Parameters)[(byte)8];
		InvokeCallback(message);
	}
}
