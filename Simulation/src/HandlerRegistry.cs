/*
 * Maps integer ids to player physics history buffers. Per dictionary rules, registering a
 * duplicate id or getting an unknown id throws, while unregistering a missing id does nothing.
 */
using System.Collections.Generic;

internal sealed class HandlerRegistry
{
	private Dictionary<int, PlayerHistoryBuffer<PlayerPhysicsHistory>> handlers = new Dictionary<int, PlayerHistoryBuffer<PlayerPhysicsHistory>>();

	public void Register(int id, PlayerHistoryBuffer<PlayerPhysicsHistory> buffer)
	{
		handlers.Add(id, buffer);
	}

	public void Unregister(int id)
	{
		handlers.Remove(id);
	}

	public PlayerHistoryBuffer<PlayerPhysicsHistory> Get(int id)
	{
		return handlers[id];
	}
}
