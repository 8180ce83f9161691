using Svelto.DataStructures;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class EntityEventHub : IDependencyAware
{
	private HashSet<Transform> _registeredRoots = new HashSet<Transform>();
	private Action<int, int> _ownerChanged = delegate { };
	private Action<int> _entityRemoved = delegate { };
	private Action<int, FasterList<Cube>, bool> _entitiesAddedFlagged = delegate { };
	private Action<int, FasterList<Cube>> _entitiesAddedPlain = delegate { };
	private Action<int, int, FasterList<Cube>, bool> _teamAddedFlagged = delegate { };
	private Action<int, int, FasterList<Cube>> _teamAddedPlain = delegate { };
	private Action<int, int> _slotChanged = delegate { };
	private Action _allCleared = delegate { };
	private Action<int, int, FasterList<Cube>, bool> _teamBaseAddedFlagged = delegate { };
	private Action<int, int, FasterList<Cube>> _teamBaseAddedPlain = delegate { };
	private Action<int, int, FasterList<Cube>, bool> _fusionTowerAddedFlagged = delegate { };
	private Action<int, int, FasterList<Cube>> _fusionTowerAddedPlain = delegate { };
	private IntCounterMap _teamRegistry;
	private TargetRegistry2 _playerRegistry;
	private WorldSwitcher _sceneCache;
	private CommandFactory2 _entityFactory;
	private EventBus _eventDispatcher;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeOwnerChanged(Action<int, int> handler)
	{
		_ownerChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeOwnerChanged(Action<int, int> handler)
	{
		_ownerChanged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeEntityRemoved(Action<int> handler)
	{
		_entityRemoved += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeEntityRemoved(Action<int> handler)
	{
		_entityRemoved -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeEntitiesAddedFlagged(Action<int, FasterList<Cube>, bool> handler)
	{
		_entitiesAddedFlagged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeEntitiesAddedFlagged(Action<int, FasterList<Cube>, bool> handler)
	{
		_entitiesAddedFlagged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeEntitiesAddedPlain(Action<int, FasterList<Cube>> handler)
	{
		_entitiesAddedPlain += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeEntitiesAddedPlain(Action<int, FasterList<Cube>> handler)
	{
		_entitiesAddedPlain -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeTeamAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_teamAddedFlagged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeTeamAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_teamAddedFlagged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeTeamAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_teamAddedPlain += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeTeamAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_teamAddedPlain -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeSlotChanged(Action<int, int> handler)
	{
		_slotChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeSlotChanged(Action<int, int> handler)
	{
		_slotChanged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeAllCleared(Action handler)
	{
		_allCleared += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeAllCleared(Action handler)
	{
		_allCleared -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeTeamBaseAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_teamBaseAddedFlagged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeTeamBaseAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_teamBaseAddedFlagged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeTeamBaseAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_teamBaseAddedPlain += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeTeamBaseAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_teamBaseAddedPlain -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeFusionTowerAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_fusionTowerAddedFlagged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeFusionTowerAddedFlagged(Action<int, int, FasterList<Cube>, bool> handler)
	{
		_fusionTowerAddedFlagged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void SubscribeFusionTowerAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_fusionTowerAddedPlain += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void UnsubscribeFusionTowerAddedPlain(Action<int, int, FasterList<Cube>> handler)
	{
		_fusionTowerAddedPlain -= handler;
	}

	void IDependencyAware.OnDependenciesInjected()
	{
		EventDispatcherProperty.SubscribePlayerUnregistered(new Action<PlayerInfo>(player =>
		{
			_registeredRoots.Remove(player.profile.machineObject.transform);
		}));
		EventDispatcherProperty.SubscribePlayerRemoved(new Action<int, int>(OnPlayerRemoved));
	}

	[Inject]
	public IntCounterMap TeamRegistryProperty
	{
		private get { return _teamRegistry; }
		set { _teamRegistry = value; }
	}

	[Inject]
	public TargetRegistry2 PlayerRegistryProperty
	{
		private get { return _playerRegistry; }
		set { _playerRegistry = value; }
	}

	[Inject]
	public WorldSwitcher SceneCacheProperty
	{
		private get { return _sceneCache; }
		set { _sceneCache = value; }
	}

	[Inject]
	public CommandFactory2 EntityFactoryProperty
	{
		private get { return _entityFactory; }
		set { _entityFactory = value; }
	}

	[Inject]
	public EventBus EventDispatcherProperty
	{
		private get { return _eventDispatcher; }
		set { _eventDispatcher = value; }
	}

	public void NotifyEntityRemoved(int entityId)
	{
		_allCleared();
		_entityRemoved(entityId);
	}

	public void DispatchEntityChange(ref TargetingContext context)
	{
		if (context.TargetType == TargetType.Player)
		{
			if (context.IsBlocked)
			{
				if (context.Candidates.Count > 0)
				{
					_entitiesAddedFlagged(context.Damage, context.Candidates, context.IsFriendly);
				}
				if (context.Targets != null && context.Targets.Count > 0)
				{
					_entitiesAddedPlain(context.Damage, context.Targets);
				}
			}
			else
			{
				if (context.Candidates.Count > 0)
				{
					_teamAddedFlagged(context.Damage, context.Range, context.Candidates, context.IsFriendly);
				}
				if (context.Targets != null && context.Targets.Count > 0)
				{
					_teamAddedPlain(context.Damage, context.Range, context.Targets);
				}
			}

			_slotChanged(context.Damage, context.Range);

			if (context.IsFriendly)
			{
				if (!_registeredRoots.Contains(context.Transform))
				{
					UnregisterTarget(context.Range, context.Damage, context.TargetType);
					NotifyEntityDestroyed(context.Range, context.Damage, context.IsBlocked, context.TargetType);
					_registeredRoots.Add(context.Transform);
				}
				else
				{
					Utility.Console.LogException(new Exception(ResourceStrings.Lookup(-700111659)));
				}
			}
		}
		else if (context.TargetType == TargetType.TeamBase)
		{
			if (context.Candidates.Count > 0)
			{
				_teamBaseAddedFlagged(context.Damage, context.HitLayer, context.Candidates, context.IsFriendly);
			}
			if (context.Targets != null && context.Targets.Count > 0)
			{
				_teamBaseAddedPlain(context.Damage, context.HitLayer, context.Targets);
			}
		}
		else if (context.TargetType == TargetType.FusionTower)
		{
			if (context.Candidates.Count > 0)
			{
				_fusionTowerAddedFlagged(context.Damage, context.HitLayer, context.Candidates, context.IsFriendly);
			}
			if (context.Targets != null && context.Targets.Count > 0)
			{
				_fusionTowerAddedPlain(context.Damage, context.HitLayer, context.Targets);
			}
		}
	}

	public void HandlePlayerDisconnect(int playerId, string reason, TargetViewRegistry viewRegistry)
	{
		if (PlayerRegistryProperty.ContainsTarget(TargetType.Player, playerId))
		{
			PlayerRegistryProperty.RemoveTarget(TargetType.Player, playerId);
			_entityRemoved(playerId);
		}
	}

	private void OnPlayerRemoved(int playerId, int reason)
	{
		if (PlayerRegistryProperty.ContainsTarget(TargetType.Player, playerId))
		{
			PlayerRegistryProperty.RemoveTarget(TargetType.Player, playerId);
			EntityFactoryProperty.Build<ApplyLayoutCommand>().Inject(playerId).Execute();
			_entityRemoved(playerId);
		}
	}

	private void NotifyEntityDestroyed(int entityId, int ownerId, bool isBlocked, TargetType targetType)
	{
		_entityRemoved(entityId);
		_ownerChanged(entityId, ownerId);
	}

	private void UnregisterTarget(int entityId, int ownerId, TargetType targetType)
	{
		PlayerRegistryProperty.RemoveTarget(targetType, entityId);
		if (targetType == TargetType.Player)
		{
			TeamRegistryProperty.Increment(ownerId);
		}
	}
}
