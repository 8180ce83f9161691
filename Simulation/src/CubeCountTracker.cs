/*
 * Keeps a running total of cube costs for each player and reports how much of the player's
 * starting total remains. The total is summed from each cube's catalog cost when the player
 * registers. It is stored as both the current and the initial value, goes up or down as cubes are
 * added or removed, and goes back to the initial value on reset. After each add or remove,
 * listeners receive the shooter, target type, player and rescaled progress. A threshold loaded
 * from a service request sets the fraction at which progress reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CubeCountTracker : IDependencyAware, IWaitForFrameworkDestruction
{
	/// <summary>
	/// Current cost total for each player id. Entries exist only between registration and removal,
	/// and looking up any other id throws KeyNotFoundException.
	/// </summary>
	private Dictionary<int, uint> _cubeCounts;

	private Dictionary<int, uint> _initialCubeCounts;

	/// <summary>
	/// Stays 0 until the service answers, so earlier GetProgress calls return the plain remaining
	/// fraction.
	/// </summary>
	private float _progressThreshold;

	private Action<int, uint> _onCountChanged;

	private Action<int, TargetType, int, float> _onTargetProgress;

	private EventBus _eventBus;

	private CubeCatalog _cubeTypeCounter;

	private IServiceRequestFactory _requestFactory;

	public CubeCountTracker()
	{
		_cubeCounts = new Dictionary<int, uint>();
		_initialCubeCounts = new Dictionary<int, uint>();
		// Both events start with an empty handler, so they can be invoked without a null check
		// even when nobody listens.
		_onCountChanged = delegate
		{
		};
		_onTargetProgress = delegate
		{
		};
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCountListener(Action<int, uint> listener)
	{
		_onCountChanged += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCountListener(Action<int, uint> listener)
	{
		_onCountChanged -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddTargetListener(Action<int, TargetType, int, float> listener)
	{
		_onTargetProgress += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveTargetListener(Action<int, TargetType, int, float> listener)
	{
		_onTargetProgress -= listener;
	}

	/// <summary>
	/// Subscribes to player lifecycle events and starts the threshold request. Removal drops both
	/// dictionary entries, so a returning player id starts fresh.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		EventBus.RegisterOnPlayerRegistered(new Action<PlayerInfo>(OnPlayerRegistered));
		EventBus.AddPlayerRemovedListener(new Action<BaseEventArgs>(delegate(BaseEventArgs args)
		{
			int playerId = args.playerId;
			_cubeCounts.Remove(playerId);
			_initialCubeCounts.Remove(playerId);
		}));
		EventBus.AddPlayerResetListener(new Action<PlayerInfo>(OnPlayerReset));
		RequestProgressThreshold();
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Unsubscribing with a new delegate works because delegates compare equal by target and
		// method.
		EventBus.UnregisterOnPlayerRegistered(new Action<PlayerInfo>(OnPlayerRegistered));
		EventBus.RemovePlayerResetListener(new Action<PlayerInfo>(OnPlayerReset));
	}

	[Inject]
	internal EventBus EventBus
	{
		private get
		{
			return _eventBus;
		}
		set
		{
			_eventBus = value;
		}
	}

	[Inject]
	internal CubeCatalog CubeTypeCounter
	{
		private get
		{
			return _cubeTypeCounter;
		}
		set
		{
			_cubeTypeCounter = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return _requestFactory;
		}
		set
		{
			_requestFactory = value;
		}
	}

	private void RequestProgressThreshold()
	{
		CubeCountStateRequest request = RequestFactory.Create<CubeCountStateRequest>();
		request.SetAnswer(new ServiceAnswer<FloatValue>(OnThresholdLoaded, delegate(ServiceBehaviour behaviour)
		{
			ErrorWindow.ShowStandardErrorWindow(behaviour);
		}));
		request.Execute();
	}

	public uint GetMaxCubeCount(int playerId)
	{
		return _cubeCounts[playerId];
	}

	public float GetProgress(int playerId)
	{
		// Rescales the remaining fraction so the threshold maps to 0 and a full total maps to 1,
		// with a floor of 0. With threshold 0.2 and 60 of 100 left, 0.6 becomes (0.6 - 0.2) / 0.8
		// = 0.5. With 15 of 100 the result is negative and becomes 0. With 120 of 100 it is 1.25.
		float progress = (float)_cubeCounts[playerId] / (float)_initialCubeCounts[playerId];
		progress = (progress - _progressThreshold) / (1f - _progressThreshold);
		return Mathf.Max(0f, progress);
	}

	private void OnPlayerRegistered(PlayerInfo player)
	{
		int playerId = player.playerId;
		// The total comes from the profile's pendingEvents list, and each cube is weighted by its
		// catalog cost rather than counted once.
		FasterList<Cube> cubes = player.profile.pendingEvents;
		uint total = 0u;
		for (int i = 0; i < cubes.Count; i++)
		{
			total += CubeTypeCounter.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
		}
		_cubeCounts[playerId] = total;
		_initialCubeCounts[playerId] = total;
		_onCountChanged(playerId, total);
	}

	private void OnPlayerReset(PlayerInfo player)
	{
		// Reset copies the initial total back without recounting cubes.
		_cubeCounts[player.playerId] = _initialCubeCounts[player.playerId];
		_onCountChanged(player.playerId, _cubeCounts[player.playerId]);
	}

	internal void OnCubesAdded(int shooterId, TargetType targetType, int playerId, FasterList<Cube> cubes)
	{
		AddCubes(playerId, cubes);
		_onTargetProgress(shooterId, targetType, playerId, GetProgress(playerId));
	}

	private void AddCubes(int playerId, FasterList<Cube> cubes)
	{
		uint added = 0u;
		for (int i = 0; i < cubes.Count; i++)
		{
			added += CubeTypeCounter.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
		}
		_cubeCounts[playerId] += added;
	}

	internal void OnCubesRemoved(int shooterId, int playerId, FasterList<Cube> cubes)
	{
		RemoveCubes(playerId, cubes);
		_onTargetProgress(shooterId, TargetType.Player, playerId, GetProgress(playerId));
	}

	private void RemoveCubes(int playerId, FasterList<Cube> cubes)
	{
		uint removed = 0u;
		for (int i = 0; i < cubes.Count; i++)
		{
			removed += CubeTypeCounter.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
		}
		_cubeCounts[playerId] -= removed;
	}

	private void OnThresholdLoaded(FloatValue value)
	{
		_progressThreshold = value.Value;
	}
}
