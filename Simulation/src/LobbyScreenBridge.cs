/*
 * Network event handler bound to the session's connection that lets callers queue unsynced update
 * actions, check whether it is connected and register ready listeners.
 */
using System;

internal sealed class LobbyScreenBridge : NetworkEventHandler, FriendEventRegistry, FriendsFacade, IListenerFactory
{
	public LobbyScreenBridge(ModuleBase module) : base(module, NetworkSession.GetInstance().GetConnection())
	{
	}

	internal void QueueAction(Action action)
	{
		this.AddUpdateListenerUnsynced(action);
	}

	internal bool IsReady()
	{
		return this.IsConnected();
	}

	public void SetReconnectHandler(Action handler)
	{
		this.connection.AddReadyListener(handler);
	}
}
