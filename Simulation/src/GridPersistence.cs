using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Collects the health of each player-grid cube, keyed by grid position, and sends it to a service
/// when the world switches. Entity-added events record every cube's health. The added handler keeps
/// only damaged cubes and drops full-health ones, and the removed handler drops their keys. When
/// switching away from an inactive world, the map is sent in a ProgressState request and cleared.
/// The switching coroutine then yields each frame until the answer or the failure clears
/// _requestPending.
/// </summary>
internal sealed class GridPersistence : IDependencyAware, IWaitForFrameworkDestruction
{
	bool _requestPending;

	[Inject] public EntityEventHub   GridEvents { private get; set; }
	[Inject] public EntityDispatcher GridCommands { private  get; set; }
	[Inject] public TargetRegistry   GridQueries { private get; set; }

	[Inject] public IServiceRequestFactory RequestFactory { private get; set; }

	[Inject] public IDispatchWorldSwitching WorldSwitching { private get; set; }
	/// <summary>
	/// Maps a grid-position key to the last health seen for the cube at that position.
	/// </summary>
	Dictionary<uint, uint> _playerIDConditionCount = new Dictionary<uint, uint>();

	void IDependencyAware.OnDependenciesInjected()
	{
		GridEvents.SubscribeEntitiesAddedFlagged(OnGroupUpdated);
		GridEvents.SubscribeEntitiesAddedPlain(OnQuickMatchEnabled);
		GridCommands.AddRemovedHandler(OnPlayerDisconnected);
		GridCommands.AddAddedHandler(OnPlayerConditionChanged);
		// Calling OnWorldIsSwitching here only creates the iterator. Its body runs when the
		// switching dispatcher enumerates it.
		WorldSwitching.OnWorldIsSwitching.Add(OnWorldIsSwitching());
	}

	void UpdatePlayerCondition(FasterList<Cube> conditions)
	{
		for (int i = 0; i < conditions.Count; i++)
		{
			Cube condition = conditions[i];
			var key = condition.gridPosition.GridKey();
			// Overwrites without checking maxHealth, so full-health cubes are stored too.
			_playerIDConditionCount[key] = (uint)condition.health;
		}
	}

	void OnPlayerConditionChanged(int gridIndex, int themeIdx, FasterList<Cube> conditions, TargetType type)
	{
		// Events for theme indices that are not players are ignored.
		if (GridQueries.IsPlayer(TargetType.Player, themeIdx) == false) return;

		for (int i = 0; i < conditions.Count; i++)
		{
			Cube condition = conditions[i];
			var key = condition.gridPosition.GridKey();
			// For example, a cube at 100 of 100 is removed from the map, while one at 60 of 100 is
			// stored as 60.
			if (condition.health == condition.maxHealth)
			{
				_playerIDConditionCount.Remove(key);
			}
			else
			{
				_playerIDConditionCount[key] = (uint)condition.health;

			}
		}
	}

	void OnPlayerDisconnected(int gridIndex, int themeIdx, FasterList<Cube> conditions, TargetType type)
	{
		if (GridQueries.IsPlayer(TargetType.Player, themeIdx) == false) return;
		for (int i = 0; i < conditions.Count; i++)
		{
			Cube condition = conditions[i];
			var key = condition.gridPosition.GridKey();
			_playerIDConditionCount.Remove(key);
		}
	}

	IEnumerator OnWorldIsSwitching()
	{
		if (WorldSwitcher.IsWorldActive == false)
		{
			SendQuickMatchPlayerConditions();
		}
		while (_requestPending)
		{
			yield return null;
		}
	}

	void OnGroupUpdated(int groupSize, FasterList<Cube> conditions, bool isReady)
	{
		UpdatePlayerCondition(conditions);
	}

	void OnQuickMatchEnabled(int gridIndex, FasterList<Cube> conditions)
	{
		UpdatePlayerCondition(conditions);
	}

	void SendQuickMatchPlayerConditions()
	{
		// If the map is empty, no request is made, _requestPending stays false and the switch is
		// not delayed.
		if (_playerIDConditionCount.Count > 0)
		{
			_requestPending = true;
			var req = new ProgressState { ItemCounts = _playerIDConditionCount };

			IServiceRequest pcr = RequestFactory.Create<PingRelationSource, ProgressState>(req).SetAnswer(new ServiceAnswer<bool>(QuickMatchPlayerConditionsReceived, QuickMatchPlayerConditionsFailed));
			pcr.Execute();
			_playerIDConditionCount.Clear();
		}
	}

	void QuickMatchPlayerConditionsReceived(bool result)
	{
		_requestPending = false;
	}

	void QuickMatchPlayerConditionsFailed(ServiceBehaviour errorCode)
	{
		ErrorWindow.ShowStandardErrorWindow(errorCode);
		// The flag is cleared on failure as well, so the waiting switch coroutine can finish.
		_requestPending = false;
	}

	public void OnFrameworkDestroyed()
	{
		GridEvents.UnsubscribeEntitiesAddedFlagged(OnGroupUpdated);
		GridEvents.UnsubscribeEntitiesAddedPlain(OnQuickMatchEnabled);
		GridCommands.RemoveRemovedHandler(OnPlayerDisconnected);
		GridCommands.RemoveAddedHandler(OnPlayerConditionChanged);
	}
}
