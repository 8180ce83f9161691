/*
 * Keeps one MachineDriver per machine id and forwards frame, physics and rotor calls to them.
 * After injection it subscribes to player-added and player-removed events, and
 * OnFrameworkDestroyed unsubscribes them. For an added player that TeamMembership.IsPlayer
 * accepts, the entity factory builds a HoverController from the machine object, which is
 * registered and dispatched. Every other player gets a StaticView. Rotors are routed to the driver
 * of the registered machine owning their root object, creating that driver on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using Svelto.Context;

sealed class PlayerViewEngine : IDependencyAware, IWaitForFrameworkDestruction, IPhysicallyTickable, ITickable, RotorRegistry
{
    public PlayerViewEngine()
    {
    }

    public void OnDependenciesInjected()
    {
        MessageBus.SubscribePlayerAdded(OnPlayerAdded);
        MessageBus.SubscribePlayerRemoved(OnPlayerRemoved);
    }

    public void OnFrameworkDestroyed()
    {
        MessageBus.UnsubscribePlayerAdded(OnPlayerAdded);
        MessageBus.UnsubscribePlayerRemoved(OnPlayerRemoved);
    }

    [Inject]
    public EventBus MessageBus { private get; set; }
    [Inject]
    public BoardService PlayerRegistry { private get; set; }
    [Inject]
    public TargetHierarchyMap MachineIdLookup { private get; set; }
    [Inject]
    public TargetRegistry TeamMembership { private get; set; }
    [Inject]
    public SwayController ViewContext { private get; set; }
    [Inject]
    public IEntityFactory EntityFactory { private get; set; }
    [Inject]
    public IViewRegistry ViewRegistry { private get; set; }
    [Inject]
    public IEventDispatcher EventDispatcher { private get; set; }
    
    void OnPlayerRemoved(BaseEventArgs obj)
    {
        // The removal key is the id GetStored maps from the event's player id; it has to equal the
        // machine id the driver was added under, or nothing is removed.
        int playerID = MachineIdLookup.GetStored(TargetType.Player, obj.playerId);

        _enemiesLookUp.Remove(playerID);
    }

    void OnPlayerAdded(PlayerInfo query)
    {
        SpawnEnemyAmbientAnimationBasedOnIdentifierOnHardpointEquip(query.playerId, query.profile.activeIndex, query.profile.machineObject);
    }

    void SpawnEnemyAmbientAnimationBasedOnIdentifierOnHardpointEquip(int playerId, int targetMachineId, GameObject gO)
    {
        bool isLocalPlayer = TeamMembership.IsPlayer(TargetType.Player, playerId);

        // Only the first driver for a machine id is kept; later calls for the same id do nothing
        // in either branch.
        if (isLocalPlayer == true)
        {
            if (_enemiesLookUp.ContainsKey(targetMachineId) == false)
            {
                // The factory receives the machine object and the sway context as constructor
                // arguments, and the result is cast to HoverController.
                var enemy = EntityFactory.Create(typeof(HoverController), new object[] { gO, ViewContext }) as HoverController;

                _enemiesLookUp[targetMachineId] = enemy;

                ViewRegistry.Register(enemy);

                EventDispatcher.Dispatch(ref enemy);
            }
        }
        else if (_enemiesLookUp.ContainsKey(targetMachineId) == false)
        {
            _enemiesLookUp[targetMachineId] = new StaticView(gO);
        }
    }

#region PhysicsTickable
    public void Tick(float deltaTime)
    {
        // The dictionary is enumerated directly, so a driver's Tick must not add or remove lookup
        // entries, or the enumerator throws.
        var enemyValueEnumerator = _enemiesLookUp.GetEnumerator();

        while (enemyValueEnumerator.MoveNext())
        {
            var enemy = enemyValueEnumerator.Current.Value;

            enemy.Tick(deltaTime);
        }
    }

    public void PhysicsTick(float deltaTime)
    {
        var enemyValueEnumerator = _enemiesLookUp.GetEnumerator();

        while (enemyValueEnumerator.MoveNext())
        {
            var enemy = enemyValueEnumerator.Current.Value;

            enemy.PhysicsTick(deltaTime);
        }
    }
#endregion
    
#region CubeRotors swapping
    public bool TryForwardRotor(Simulation.CubeRotor cubeRotor)
    {
        GameObject model = GameObjectUtils.GetRootObject(cubeRotor.CachedTransform);

        if (PlayerRegistry.IsEntityReferenceRegistered(TargetType.Player, model))
        {
            int groupKey = PlayerRegistry.GetReferenceIdFromRegisteredReference(TargetType.Player, model);
            int ownerID = MachineIdLookup.GetValue(TargetType.Player, groupKey);

            // If the rotor's machine is registered but no driver exists yet, one is created under
            // groupKey so the indexer below finds it.
            if (_enemiesLookUp.ContainsKey(groupKey) == false)
            {
                SpawnEnemyAmbientAnimationBasedOnIdentifierOnHardpointEquip(ownerID, groupKey, model);
            }

            _enemiesLookUp[groupKey].RegisterRotor(cubeRotor);
            return true;
        }

        // False tells the caller the rotor's root object is not a registered player machine, so no
        // driver took it.
        return false;
    }

    public void ApplyRotor(Simulation.CubeRotor cubeRotor)
    {
        GameObject model = GameObjectUtils.GetRootObject(cubeRotor.CachedTransform);

        // A rotor with no root object is ignored. If the root object is not a registered player
        // machine, the rotor is unregistered from every driver.
        if (model != null)
        {
            if (PlayerRegistry.IsEntityReferenceRegistered(TargetType.Player, model))
            {
                int groupKey = PlayerRegistry.GetReferenceIdFromRegisteredReference(TargetType.Player, model);

                if (_enemiesLookUp.ContainsKey(groupKey))
                {
                    _enemiesLookUp[groupKey].UnregisterRotor(cubeRotor);
                }
            }
            else
            {
                RevertToAllEnemies(cubeRotor);
            }
        }
    }

    void RevertToAllEnemies(Simulation.CubeRotor cubeRotor)
    {
        var revertedEnemyEnumerator = _enemiesLookUp.GetEnumerator();

        while (revertedEnemyEnumerator.MoveNext())
        {
            var enemy = revertedEnemyEnumerator.Current.Value;

            enemy.UnregisterRotor(cubeRotor);
        }
    }
#endregion
    /// <summary>
    /// Drivers keyed by machine id; HoverController and StaticView entries share this map and both
    /// receive ticks and rotor calls.
    /// </summary>
    Dictionary<int, MachineDriver>               _enemiesLookUp            = new Dictionary<int, MachineDriver>();
}
