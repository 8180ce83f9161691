/*
 * Holds a command and a tracker for progression values, plus a small data holder.
 * SetItemCountCommand takes an id and a receiver player id, writes them to the indexed event
 * source and raises a level-up on the hub. RpEarnedTracker keeps the total RP in a one-element
 * array that is filled by a service request after injection or by UpdateTotalRPEarned. Loaded
 * callbacks fire once with the first value, and change callbacks fire on every update. PairLookup
 * bundles two numbers with a dictionary.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class SetItemCountCommand : IMultiInjectableCommand, ICommand
{
	IIntEventSource inventoryProvider;
	CombatEventHub itemRepository;
	int bigMessageId;
	uint receiverPlayerId;
	[Inject] internal IIntEventSource InventoryProvider { private get { return inventoryProvider; } set { inventoryProvider = value; } }
	[Inject] internal CombatEventHub ItemRepository { private get { return itemRepository; } set { itemRepository = value; } }
	public void Execute()
	{
		// InventoryProvider must also implement IIndexedEventSource. Otherwise indexedSource is
		// null.
		var indexedSource = InventoryProvider as IIndexedEventSource;
		indexedSource.SetSlotValue(bigMessageId, receiverPlayerId);
		ItemRepository.RaiseLevelUp(bigMessageId, receiverPlayerId);
	}
	public ICommand Inject(params object[] values)
	{
		// Values must be in order: a boxed int, then a boxed uint. Unboxing to any other type
		// throws InvalidCastException.
		this.bigMessageId = (int) values[0];
		this.receiverPlayerId = (uint) values[1];
		return this;
	}
}

sealed class RpEarnedTracker : IDependencyAware, ITotalRPEarned
{
	Action<uint> totalRPEarnedLoaded;
	Action<uint> dispatchOnTotalRPEarned;
	uint[] rankModel;
	IServiceRequestFactory serviceRequestFactory;
	public RpEarnedTracker()
	{
		totalRPEarnedLoaded = delegate {};
		// Starts as an empty static method, so the delegate is never null and can be invoked
		// before anyone subscribes.
		dispatchOnTotalRPEarned = PrivDispatchOnTotalRPEarned;
	}
	void IDependencyAware.OnDependenciesInjected() { LoadRankModel(); }
	[Inject] public IServiceRequestFactory ServiceRequestFactory { private get { return serviceRequestFactory; } set { serviceRequestFactory = value; } }
	public void OnTotalRPEarnedLoaded(Action<uint> onLoaded) 
	{
		// Once loaded, a callback runs immediately with the current total. Before that, it is
		// queued and called when the first value arrives.
		if (rankModel != null)
			onLoaded(rankModel[0]);
		else
			totalRPEarnedLoaded += onLoaded;
	}
	public void OnTotalRPEarnedChanged(Action<uint> totalRPEarnedChanged) { dispatchOnTotalRPEarned += totalRPEarnedChanged; }
	/// <summary>
	/// Loaded callbacks run only when this supplies the first value. Change callbacks run every
	/// time.
	/// </summary>
	public void UpdateTotalRPEarned(uint totalRPEarned) { var wasLoaded = rankModel != null; rankModel = new uint[1]{totalRPEarned}; if (!wasLoaded) totalRPEarnedLoaded(rankModel[0]); dispatchOnTotalRPEarned(rankModel[0]); }
	public void ChangeTotalRPEarned(int rpReward) 
	{
		if (rankModel != null)
		{
			// The sum is computed as int and cast back to uint. In the default unchecked context,
			// a total driven below zero wraps to a large value. Before loading, rewards are
			// dropped.
			var totalRP = ((int) rankModel[0]) + rpReward;
			rankModel[0] = (uint) totalRP;
			dispatchOnTotalRPEarned(rankModel[0]);
		}
	}
	void LoadRankModel()
	{
		var serviceRequest = ServiceRequestFactory.Create<GetAgencyRankRequest>().SetAnswer(new ServiceAnswer<uint[]>(OnSucceed, OnFault));
		serviceRequest.Execute();
	}
	/// <summary>
	/// A server answer arriving after UpdateTotalRPEarned is discarded. ChangeTotalRPEarned(0) then
	/// notifies change listeners of the loaded total.
	/// </summary>
	void OnSucceed(uint[] loadedRankModel){ if (rankModel == null) { rankModel = loadedRankModel; totalRPEarnedLoaded(rankModel[0]); ChangeTotalRPEarned(0); }}
	void OnFault(ServiceBehaviour fault){ ErrorWindow.ShowStandardErrorWindow(fault); }
	static void PrivDispatchOnTotalRPEarned (uint totalRPEarned) {}
}

sealed class PairLookup
{
	public uint first;
	public uint second;
	public Dictionary<uint, uint> lookup;
	public PairLookup(uint first, uint second, Dictionary<uint, uint> lookup) { this.first = first; this.second = second; this.lookup = lookup; }
}
