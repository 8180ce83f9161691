/*
 * Converts chat sanction events into StampedMessage objects and dispatches them to listeners added
 * through SubscribeToSanctions. Execute reads the text, message kind and timestamp from fixed
 * parameter keys.
 */
using System;
using System.Globalization;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

class SanctionEventHandler : ChatEventHandlerBase<StampedMessage>, IEventHandler<StampedMessage>, IEventHandler2, NotificationEvent
{
	public SanctionEventHandler()
	{
	}
	public override ChatEventCode GetChatChatEventCode()
	{
		return ChatEventCode.Sanction;
	}
	protected override void Execute(EventData eventData)
	{
		string text = (string)eventData.Parameters[2];
		MessageKind messageKind = (MessageKind)(int)eventData.Parameters[10];
		// Parsed with the invariant culture; a missing key or an unparsable string throws.
		DateTimeOffset dateTimeOffset = DateTimeOffset.Parse((string)eventData.Parameters[9], CultureInfo.InvariantCulture);
		StampedMessage message = new StampedMessage(messageKind, text, dateTimeOffset);
		Dispatch(message);
	}
	internal void SubscribeToSanctions(Action<StampedMessage> handler)
	{
		AddListener(handler);
	}
}
