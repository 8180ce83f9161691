/*
 * Sends cube change notifications to three handler groups: removed cubes, added cubes, and a
 * completion signal. Handlers are combined into multicast delegates, and each add or remove locks
 * the instance. Dispatch calls removed handlers first, then added handlers, then completion
 * handlers. Each call receives the player id and the machine id, and the cube calls also receive
 * the target type.
 */
using System;

sealed class EntityDispatcher
{
	/// <summary>
	/// Each delegate starts as an empty lambda, so it can be invoked without a null check, even
	/// after every real handler has been removed.
	/// </summary>
	Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> addedHandlers = new Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType>((playerId, machineId, cubes, targetType) => { });
	Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> removedHandlers = new Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType>((playerId, machineId, cubes, targetType) => { });
	Action<int, int> completedHandlers = new Action<int, int>((playerId, machineId) => { });

	public EntityDispatcher(){
	}
	/// <summary>
	/// Synchronized locks the instance, so concurrent adds and removes cannot lose an update to the
	/// delegate field; removing a handler that was never added leaves the delegate unchanged.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddAddedHandler (Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> handler){ addedHandlers += handler; }
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveAddedHandler (Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> handler){ addedHandlers -= handler; }
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddRemovedHandler (Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> handler){ removedHandlers += handler; }
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveRemovedHandler (Action<int, int, Svelto.DataStructures.FasterList<Cube>, TargetType> handler){ removedHandlers -= handler; }
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddCompletedHandler (Action<int, int> handler){ completedHandlers += handler; }
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveCompletedHandler (Action<int, int> handler){ completedHandlers -= handler; }

	/// <summary>
	/// Cube handlers run only for non-empty lists, but completion always fires. For example, with 0
	/// removed and 3 added, the added handlers run and then the completion handlers; with both
	/// lists empty, only completion runs.
	/// </summary>
	public void Dispatch(int playerId, int machineId, Svelto.DataStructures.FasterList<Cube> removed, Svelto.DataStructures.FasterList<Cube> added, TargetType targetType){
		if(removed.Count > 0)
		{
			removedHandlers(playerId, machineId, removed, targetType);
		}
		if(added.Count > 0)
		{
			addedHandlers(playerId, machineId, added, targetType);
		}
		completedHandlers(playerId, machineId);
	}
}
