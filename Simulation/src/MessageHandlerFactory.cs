/*
 * Each GetHandler call creates a new StubNetworkListener and registers a join listener that
 * connects each joined connection's message and disconnect events to it. The listener is held only
 * through a weak reference. Once it has been collected, the relay removes itself from the room
 * manager on the next join.
 */
using System;
using PlayerEvriVex;

sealed class MessageHandlerFactory : IHandlerProvider
{
	public MessageHandlerFactory()
	{
	}

	public ActionHandler GetHandler()
	{
		StubNetworkListener result = new StubNetworkListener();
		WeakHandlerHolder holder = new WeakHandlerHolder(result);
		RoomManager.Instance().AddJoinListener(holder.RelayMessage);
		return result;
	}

	sealed class WeakHandlerHolder
	{
		WeakReference listener;

		internal WeakHandlerHolder(StubNetworkListener target)
		{
			listener = new WeakReference(target);
		}

		internal void RelayMessage(PlayerIoConnection connection)
		{
			if(listener.Target != null)
			{
				connection.AddMessageHandler(new MessageReceivedEventHandler((listener.Target as StubNetworkListener).ConfigMessageHandler));
				connection.AddDisconnectHandler(new DisconnectEventHandler((listener.Target as StubNetworkListener).OnConnectionEvent));
			}
			else
			{
				RoomManager.Instance().RemoveJoinListener(RelayMessage);
			}
		}
	}
}
