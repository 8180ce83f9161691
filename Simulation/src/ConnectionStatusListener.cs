/*
 * Turns connection status callbacks into console log lines and network events. Each of the three
 * handlers builds a message from looked-up text, the default machine name and the invalid id, then
 * dispatches the matching NetworkEvents value through the dispatcher given to the constructor.
 * Only the failure handler forwards extra data: the reason string, passed as the event's single
 * argument.
 */
using System;

internal sealed class ConnectionStatusListener : IConnectionStatusHandlerClient
{
	public ConnectionStatusListener(ICommandDispatcher dispatcher)
	{
		_dispatcher = dispatcher;
	}

	public void OnConnectionFailed(string reason)
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700066458) + reason + ResourceStrings.Lookup(-700094770) + MachineRegistry.DefaultName + ResourceStrings.Lookup(-700094770) + MachineRegistry.InvalidId);
		_dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnFailedToConnectToServer, new object[] { reason });
	}

	public void OnConnectionLost()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700066122) + MachineRegistry.DefaultName + ResourceStrings.Lookup(-700094770) + MachineRegistry.InvalidId);
		_dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectionLost);
	}

	public void OnDisconnected()
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700066157) + MachineRegistry.DefaultName + ResourceStrings.Lookup(-700094770) + MachineRegistry.InvalidId);
		_dispatcher.Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectedFromServer);
	}

	private ICommandDispatcher _dispatcher;
}
