/*
 * Turns battle callbacks into named overlay events, each sent through the native game-events
 * library as a name plus a data string built from resource strings, names, numbers and the match
 * time. Handlers registered in RegisterToEvents report heals, kills, deaths, match start and stop,
 * near-death health and damage. Damage is summed per attacker and defender pair and flushed once a
 * second by Tick. TwoTeamsModesEvents tracks which enemies are close to each teammate and when a
 * heal has gone quiet. ResetDataOnDeath drops a player's entries, and every send is skipped once
 * _databaseOpened is false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Simulation;
using System.Text;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// Injected through Svelto; it must get SetBattleLeftObserver before any of its battle handlers are
/// attached, and it is ticked every frame for the damage flush.
/// </summary>
public class OWRunTimeDataCollector : IDependencyAware, IWaitForFrameworkDestruction, ITickable
{
    /// <summary>
    /// Compared with GetHealthPercentageRatio, where 1 is full health. A ratio of 0.2 is below it,
    /// so the player counts as near death and 20 is reported. Healing above 0.25 clears that mark
    /// again.
    /// </summary>
    protected const float DEATH_THRESHOLD = 0.25f;
    /// <summary>
    /// Seconds a healed entry in _healedAtTimeList may go without a new heal before
    /// TwoTeamsModesEvents closes it and sends its closing event.
    /// </summary>
    protected const float SEND_RATE = 0.5f;
    protected const float BASE_AREA_RAY_SQUARED = 22500f;
    /// <summary>
    /// Squared so it can be compared with Vector3.SqrMagnitude without a square root: 2500 means a
    /// centre-of-mass distance under 50 units, so 40 units (1600) is near and 60 units (3600) is
    /// not.
    /// </summary>
    protected const float ENEMY_PLAYER_MAX_DISTANCE_SQUARED = 2500f;
    protected const float BASE_EVENTS_TIME = 5f;
    /// <summary>
    /// Tick flushes the summed damage only after at least this many seconds have built up in
    /// _damageEventsTimer.
    /// </summary>
    protected const float DAMAGE_EVENTS_SEND_RATE = 1f;

    protected int _myTeamBaseHealth;
    protected int _enemyTeamBaseHealth;

    protected int _myBaseNearDeathThreshold;
    protected int _enemyBaseNearDeathThreshold;

    /// <summary>
    /// Grows by every Tick delta and goes back to zero only when a flush actually happens. With no
    /// damage stored it keeps growing, so the first damage after a quiet spell is sent on the very
    /// next Tick.
    /// </summary>
    protected float _damageEventsTimer;
    /// <summary>
    /// Both base timers start at the BASE_EVENTS_TIME value, and TwoTeamsModesEvents adds the frame
    /// delta to them.
    /// </summary>
    protected float _myBaseEventsTimer = 5f;
    protected float _enemyBaseEventsTimer = 5f;

    /// <summary>
    /// Static scratch lists shared by every instance. TwoTeamsModesEvents clears them on each call
    /// and uses them to collect keys, because _healedAtTimeList cannot be changed while it is being
    /// enumerated.
    /// </summary>
    private static List<int> _sRemoveHealingList = new List<int>();
    private static List<int> _sAddHealingList = new List<int>();

    /// <summary>
    /// One builder is shared by all instances and all sends. Every send sets its Length to 0 before
    /// appending, so leftover text from the previous event is never carried into the next.
    /// </summary>
    protected internal static StringBuilder _builder = new StringBuilder();

    /// <summary>
    /// All of these are set by the injection container before OnDependenciesInjected runs, and the
    /// handlers below use them without null checks.
    /// </summary>
    [Inject] internal TargetRegistry PlayerRegistry { get; set; }
    [Inject] internal IIntEventSource PlayerLifecycle { get; set; }
    [Inject] internal HealthService PlayerHealth { get; set; }
    [Inject] internal EventBusService PlayerDeathEvents { get; set; }
    [Inject] internal NameIdRegistry PlayerNames { get; set; }
    [Inject] internal EntityEventHub DamageEvents { get; set; }
    [Inject] internal RigidbodyRegistry PlayerBodies { get; set; }
    [Inject] internal GameTimeProvider MatchClock { get; set; }
    [Inject] internal IConnectionProvider GameEventsGateway { get; set; }
    [Inject] internal TargetHierarchyMap PlayerIdLookup { get; set; }
    [Inject] internal IPauseMenuController PauseMenuController { get; set; }
    [Inject] internal BoolEventSource MatchStateEvents { get; set; }
    [Inject] internal CubeCatalog CubeValues { get; set; }
    [Inject] internal EventBus BaseEvents { get; set; }
    [Inject] internal TargetRegistry2 PlayerStatus { get; set; }
    [Inject] internal EntityDispatcher BattleEvents { private get; set; }

    /// <summary>
    /// Set once at injection from the process check. It decides only whether the connection-lost
    /// listener is added.
    /// </summary>
    protected bool _overwolfRunning = false;
    /// <summary>
    /// Starts true, so events are sent at once. OnConnectionLost sets it false, and after that
    /// every send in this class is skipped.
    /// </summary>
    protected internal bool _databaseOpened = true;

    /// <summary>
    /// Players whose damage triggers the attacking-base event in HandleDamagingCase.
    /// ResetDataOnDeath removes a player from it.
    /// </summary>
    protected HashSet<int> _enemyPlayersAttackingBase = new HashSet<int>();
    /// <summary>
    /// Keyed by teammate id. Each set holds the ids of enemies now within range of that teammate,
    /// as kept by TwoTeamsModesEvents. An empty or missing set means the next enemy to come close
    /// sends the first-contact event.
    /// </summary>
    protected Dictionary<int, HashSet<int>> _playersNearEnemies = new Dictionary<int, HashSet<int>>();
    /// <summary>
    /// Maps an attacker to the last player it damaged, written only when the defender is not the
    /// local player. HandleDamagingCase reads it to find out whom the current defender was hitting.
    /// </summary>
    protected Dictionary<int, int> _attackingAttackedList = new Dictionary<int, int>();
    /// <summary>
    /// Healed target mapped to the seconds since its last heal. HandleOnPlayerHealed puts it at 0
    /// on each heal, and TwoTeamsModesEvents adds the frame deltas and removes it once SEND_RATE is
    /// reached.
    /// </summary>
    protected Dictionary<int, float> _healedAtTimeList = new Dictionary<int, float>();

    /// <summary>
    /// Players already reported as below DEATH_THRESHOLD, so each drop is reported once. A heal
    /// above the threshold, a kill or a base reset removes the entry.
    /// </summary>
    protected HashSet<int> _playersNearDeath = new HashSet<int>();
    /// <summary>
    /// Attacker id to defender id to summed health change. The values come from negative health
    /// deltas, so two hits of -30 and -20 store -50. Tick flushes and clears it.
    /// </summary>
    protected Dictionary<int, Dictionary<int, float>> _damageDataDictionary = new Dictionary<int, Dictionary<int, float>>();
    /// <summary>
    /// Attacker id to target id to summed cube cost from the DamageEvents callbacks. Tick sends the
    /// pairs that also exist in _damageDataDictionary and then clears the whole map.
    /// </summary>
    protected Dictionary<int, Dictionary<int, float>> _cpuDamageDataDictionary = new Dictionary<int, Dictionary<int, float>>();

    /// <summary>
    /// Stored by SetBattleLeftObserver; the code here does not read it again.
    /// </summary>
    protected Simulation.BattleLeftEventObserver battleLeftObserver;

    /// <summary>
    /// Runs after injection. It checks only for the external process and does not subscribe to
    /// battle events.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        // The process name comes from the resource table; the result is true when a process by
        // that name is running at this moment.
        _overwolfRunning = ProcessChecker.IsProcessRunning(ResourceStrings.Lookup(-700068662));

        if (_overwolfRunning == false)
            return;

        // The callback that turns sending off is attached only when the process was found at
        // injection time.
        GameEventsGateway.AddConnectionLostListener(OnConnectionLost);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Removes the subscriptions listed in UnregisterFromEvents when the framework is torn
        // down.
        UnregisterFromEvents();
    }

    /// <summary>
    /// Attaching the handlers happens here and not at injection, so no event is collected until
    /// this is called. Calling it a second time registers every handler again.
    /// </summary>
    public void SetBattleLeftObserver(Simulation.BattleLeftEventObserver battleLeftObserver) {
        this.battleLeftObserver = battleLeftObserver;
        RegisterToEvents();
    }

    /// <summary>
    /// Virtual so derived classes can add their own subscriptions. Each handler here feeds either
    /// an immediate send or the maps that Tick and TwoTeamsModesEvents read later.
    /// </summary>
    protected virtual void RegisterToEvents()
    {
        PlayerHealth.RegisterToHealthComponentForChanges(HandleOnPlayerHealthChanged);
        BattleEvents.AddAddedHandler(HandleOnPlayerHealed);
        // Team damage with attacker and defender goes to AddDamageCPUEvents, and damage with
        // attacker only goes to AddCPUDamageEvents. Both add to _cpuDamageDataDictionary.
        DamageEvents.SubscribeTeamAddedFlagged(AddDamageCPUEvents);
        DamageEvents.SubscribeEntitiesAddedFlagged(AddCPUDamageEvents);
        DamageEvents.SubscribeAllCleared(HandleOnAllCleared);
        // A base event clears every per-player record for the player it names.
        BaseEvents.Subscribe<BaseEventArgs>(ResetDataOnDeath);
        MatchStateEvents.AddListener(HandleOnMatchStateChanged);
        PlayerLifecycle.AddCountListener(HandleOnPlayerKilled);
        PlayerDeathEvents.AddDeathListener(HandleOnPlayerDeathEvent);
        PlayerDeathEvents.AddKillListener(HandleOnPlayerKillEvent);
    }

    /// <summary>
    /// Checks whether the local player is the healer or the target, prices the repaired cubes,
    /// updates near-death state and sends one healing-start event per quiet period. Later heals
    /// within SEND_RATE only restart the timer.
    /// </summary>
    void HandleOnPlayerHealed(int healerEID, int healingTargetEID, FasterList<Cube> cubes, TargetType reparationType)
    {
        // IsPlayer with TargetType.Player is the local-player test used throughout this class.
        var healerIsLocalPlayer = PlayerRegistry.IsPlayer(TargetType.Player, healerEID);
        var healingTargetIsLocalPlayer = PlayerRegistry.IsPlayer(TargetType.Player, healingTargetEID);

        // Adds the catalogue cost of each repaired cube's type. For example, three cubes that cost
        // 5 each give a repairCost of 15, and an empty list gives 0.
        uint repairCost = 0;
        for (int i = 0; i < cubes.Count; ++i)
        {
            repairCost += CubeValues.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
        }

        // This runs for every heal, including heals that do not involve the local player, so any
        // player brought back above the threshold can be reported as near death again.
        if (_playersNearDeath.Contains(healingTargetEID))
        {
            if (PlayerHealth.GetHealthPercentageRatio(TargetType.Player, healingTargetEID) > DEATH_THRESHOLD)
            {
                _playersNearDeath.Remove(healingTargetEID);
            }
        }

        // Heals between two other players change near-death state only and send nothing.
        if (healerIsLocalPlayer || healingTargetIsLocalPlayer)
        {
            // FusionShield repairs send no healing event and do not touch the heal timer.
            if (reparationType != TargetType.FusionShield)
            {
                // The event goes out only when the target has no open heal entry. Continuous
                // healing therefore gives one start event until TwoTeamsModesEvents closes the
                // entry.
                if (!_healedAtTimeList.ContainsKey(healingTargetEID))
                {
                    if (healerIsLocalPlayer)
                    {
                        // The local player is the healer, so the data holds the repair cost and
                        // the target's name between the quote strings, then the match time.
                        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067426), repairCost.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067329), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(healingTargetEID), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                        string eventName = ResourceStrings.Lookup(-700067395);

                        if (_databaseOpened)
                        {
                            _builder.Length = 0;
                            for (int i = 0; i < components.Length; ++i)
                            {
                                _builder.Append(components[i]);
                            }

                            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                        }
                    }
                    else
                    {
                        // The local player was the target, so the data names the healer, and a
                        // different event name is used than for the healer case.
                        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067426), repairCost.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067547), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(healerEID), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                        string eventName = ResourceStrings.Lookup(-700067378);

                        if (_databaseOpened)
                        {
                            _builder.Length = 0;
                            for (int i = 0; i < components.Length; ++i)
                            {
                                _builder.Append(components[i]);
                            }

                            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                        }
                    }
                    // This opens the entry at 0 seconds. TwoTeamsModesEvents adds time to it from
                    // now on.
                    _healedAtTimeList.Add(healingTargetEID, 0f);
                }
                else
                {
                    // A repeated heal starts the quiet period again without sending anything.
                    _healedAtTimeList[healingTargetEID] = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Sends one event carrying only the match time when DamageEvents reports that everything was
    /// cleared.
    /// </summary>
    void HandleOnAllCleared()
    {
        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

        string eventName = ResourceStrings.Lookup(-700067567);

        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < components.Length; ++i)
            {
                _builder.Append(components[i]);
            }

            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
        }
    }

    /// <summary>
    /// Sends a kill-listener event that names the given player and gives the match time. It changes
    /// no state.
    /// </summary>
    void HandleOnPlayerKillEvent(int playerId)
    {
        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067488), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

        string eventName = ResourceStrings.Lookup(-700067468);

        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < components.Length; ++i)
            {
                _builder.Append(components[i]);
            }

            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
        }
    }

    /// <summary>
    /// Same layout as HandleOnPlayerKillEvent, but with the death listener's label and event name.
    /// </summary>
    void HandleOnPlayerDeathEvent(int playerId)
    {
        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067512), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

        string eventName = ResourceStrings.Lookup(-700067492);

        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < components.Length; ++i)
            {
                _builder.Append(components[i]);
            }

            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
        }
    }

    /// <summary>
    /// Sends one event naming the killed target and the killer, then clears the target's near-death
    /// mark so a later drop can be reported again.
    /// </summary>
    void HandleOnPlayerKilled(int idTarget, int killerId)
    {
        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067172), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(idTarget), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067547), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(killerId), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

        string eventName = ResourceStrings.Lookup(-700067168);

        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < components.Length; ++i)
            {
                _builder.Append(components[i]);
            }

            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
        }

        _playersNearDeath.Remove(idTarget);
    }

    /// <summary>
    /// True and false each send one event with the match time under two different event names. No
    /// state changes.
    /// </summary>
    void HandleOnMatchStateChanged(bool state)
    {
        if (state)
        {
            string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

            string eventName = ResourceStrings.Lookup(-700067084);

            if (_databaseOpened)
            {
                _builder.Length = 0;
                for (int i = 0; i < components.Length; ++i)
                {
                    _builder.Append(components[i]);
                }

                var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
            }
        }
        else
        {
            string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

            string eventName = ResourceStrings.Lookup(-700067097);

            if (_databaseOpened)
            {
                _builder.Length = 0;
                for (int i = 0; i < components.Length; ++i)
                {
                    _builder.Append(components[i]);
                }

                var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
            }
        }
    }

    /// <summary>
    /// Removes the health, base, match-state, lifecycle, death and kill subscriptions made in
    /// RegisterToEvents.
    /// </summary>
    protected virtual void UnregisterFromEvents()
    {
        PlayerHealth.UnregisterToHealthComponentForChanges(HandleOnPlayerHealthChanged);
        BaseEvents.Unsubscribe<BaseEventArgs>(ResetDataOnDeath);
        MatchStateEvents.RemoveListener(HandleOnMatchStateChanged);
        PlayerLifecycle.RemoveCountListener(HandleOnPlayerKilled);
        PlayerDeathEvents.RemoveDeathListener(HandleOnPlayerDeathEvent);
        PlayerDeathEvents.RemoveKillListener(HandleOnPlayerKillEvent);
    }

    /// <summary>
    /// The only target key is the local player's id, so each attacker gets one running total of the
    /// cube cost it has dealt. For example, bolts costing 10 and 15 add 25.
    /// </summary>
    void AddCPUDamageEvents(int attId, FasterList<Cube> bolts, bool areFromTransfromer)
    {
        // The local player's id is read again on each call rather than stored.
        int playerId = PlayerRegistry.GetPlayerId();

        if (_cpuDamageDataDictionary.ContainsKey(attId) == false)
        {
            _cpuDamageDataDictionary.Add(attId, new Dictionary<int, float>());
        }

        if (_cpuDamageDataDictionary[attId].ContainsKey(playerId) == false)
        {
            _cpuDamageDataDictionary[attId].Add(playerId, 0f);
        }

        foreach(var bolt in bolts)
        {
            // The cube cost is a uint, and it is widened to float when added to the running total.
            _cpuDamageDataDictionary[attId][playerId] += CubeValues.GetCostForCubeType(bolt.GetPersistentCubeData().cubeType);
        }
    }

    /// <summary>
    /// Records only when attId is the local player and keys the total by defId. It adds to the same
    /// map as AddCPUDamageEvents, so both callbacks can build up one pair.
    /// </summary>
    void AddDamageCPUEvents(int attId, int defId, FasterList<Cube> bolts, bool areFromTransfromer)
    {
        var isDefMine = PlayerRegistry.IsPlayer(TargetType.Player, attId);
        if (isDefMine)
        {
            if (_cpuDamageDataDictionary.ContainsKey(attId) == false)
            {
                _cpuDamageDataDictionary.Add(attId, new Dictionary<int, float>());
            }

            if (_cpuDamageDataDictionary[attId].ContainsKey(defId) == false)
            {
                _cpuDamageDataDictionary[attId].Add(defId, 0f);
            }

            foreach (var bolt in bolts)
            {
                _cpuDamageDataDictionary[attId][defId] += CubeValues.GetCostForCubeType(bolt.GetPersistentCubeData().cubeType);
            }
        }
    }

    /// <summary>
    /// Once DAMAGE_EVENTS_SEND_RATE has passed and there is damage stored, it sends one damage
    /// event per attacker and defender pair. It also sends a cube-cost event when the same pair
    /// exists in _cpuDamageDataDictionary.
    /// </summary>
    public virtual void Tick(float deltaTime)
    {
        _damageEventsTimer += deltaTime;

        if (_damageEventsTimer >= DAMAGE_EVENTS_SEND_RATE && _damageDataDictionary.Count > 0)
        {
            bool isAttIDForPlayer;

            // Outer key is the attacker, inner key the defender, as written by HandleDamagingCase.
            foreach (KeyValuePair<int, Dictionary<int, float>> attEntry in _damageDataDictionary)
            {
                foreach (KeyValuePair<int, float> entry in attEntry.Value)
                {
                    // Tests the inner (defender) key. When the defender is the local player, the
                    // event names the attacker; otherwise it names the defender.
                    isAttIDForPlayer = PlayerRegistry.IsPlayer(TargetType.Player, entry.Key);

                    if (isAttIDForPlayer)
                    {
                        // entry.Value is the summed health change, usually negative, written out
                        // with float ToString.
                        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067134), entry.Value.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067547), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(attEntry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                        string eventName = ResourceStrings.Lookup(-700067113);

                        if (_databaseOpened)
                        {
                            _builder.Length = 0;
                            for (int i = 0; i < components.Length; ++i)
                            {
                                _builder.Append(components[i]);
                            }

                            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                        }
                    }
                    else
                    {
                        string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067134), entry.Value.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067329), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(entry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                        string eventName = ResourceStrings.Lookup(-700067272);

                        if (_databaseOpened)
                        {
                            _builder.Length = 0;
                            for (int i = 0; i < components.Length; ++i)
                            {
                                _builder.Append(components[i]);
                            }

                            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                        }
                    }

                    // Sends a cube-cost event only for pairs that also appear in
                    // _damageDataDictionary; cube totals with no health entry are not sent here.
                    if (_cpuDamageDataDictionary.ContainsKey(attEntry.Key))
                    {
                        if (_cpuDamageDataDictionary[attEntry.Key].ContainsKey(entry.Key))
                        {
                            // This is the summed cube cost for the same attacker and defender,
                            // named the same way as the damage event above.
                            var value = _cpuDamageDataDictionary[attEntry.Key][entry.Key];

                            if (isAttIDForPlayer)
                            {
                                string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067314), value.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067547), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(attEntry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                                string eventName = ResourceStrings.Lookup(-700067305);

                                if (_databaseOpened)
                                {
                                    _builder.Length = 0;
                                    for (int i = 0; i < components.Length; ++i)
                                    {
                                        _builder.Append(components[i]);
                                    }

                                    var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                                    _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                                    _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                                    OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                                }
                            }
                            else
                            {
                                string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067314), value.ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067329), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(entry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                                string eventName = ResourceStrings.Lookup(-700067229);

                                if (_databaseOpened)
                                {
                                    _builder.Length = 0;
                                    for (int i = 0; i < components.Length; ++i)
                                    {
                                        _builder.Append(components[i]);
                                    }

                                    var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                                    _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                                    _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                                    OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                                }
                            }
                        }
                    }
                }
            }

            // Both maps are emptied after the loops finish, so the enumeration above is never
            // disturbed. Cube totals that had no matching pair are dropped unsent.
            _damageDataDictionary.Clear();
            _cpuDamageDataDictionary.Clear();

            // Resetting here, after a flush, holds flushes to at most one per
            // DAMAGE_EVENTS_SEND_RATE.
            _damageEventsTimer = 0f;
        }
    }

    /// <summary>
    /// Takes the frame delta. It updates the proximity sets between the local player's group and
    /// the other team, and it closes heal entries that have gone quiet for SEND_RATE seconds. Both
    /// tasks can send events.
    /// </summary>
    protected void TwoTeamsModesEvents(float deltaTime)
	{
        _myBaseEventsTimer += deltaTime;
        _enemyBaseEventsTimer += deltaTime;

        HashSet<int> temporalHashSetToStorePlayersNear;

        float healingTotalTime;
        int i, j, otherPlayer, nearPlayerEID;
        // Ids of players outside the local player's group, which the loop below treats as enemies.
        List<int> playersOnOtherTeam = PlayerRegistry.GetOtherTargets(TargetType.Player);

        // GetGroup gives the local player's group id, and the local player is one of the members
        // listed.
        int teamMateID = PlayerRegistry.GetGroup(TargetType.Player, PlayerRegistry.GetPlayerId());
        ReadOnlyCollection<int> currentPlayersOnTeam = PlayerRegistry.GetTargetsInGroup(TargetType.Player, teamMateID);

        Rigidbody p1Body, p2Body;

        // Both loops run backwards by index over the collections fetched above; nothing is removed
        // from those collections.
        for (j = currentPlayersOnTeam.Count - 1; j >= 0; j--)
        {
            otherPlayer = currentPlayersOnTeam[j];

            // Players not held in PlayerStatus are skipped, and their entries in
            // _playersNearEnemies stay as they were.
            if (PlayerStatus.ContainsTarget(TargetType.Player, otherPlayer))
            {
                // Player ids are turned into stored ids first, because PlayerBodies is keyed by
                // those.
                int otherEID = PlayerIdLookup.GetStored(TargetType.Player, otherPlayer);
                p1Body = PlayerBodies.Get(TargetType.Player, otherEID);

                // A player with no rigidbody is skipped, which leaves its near-enemy set unchanged
                // this frame.
                if (p1Body == null)
                    continue;

                for (i = playersOnOtherTeam.Count - 1; i >= 0; i--)
                {
                    nearPlayerEID = playersOnOtherTeam[i];

                    if (PlayerStatus.ContainsTarget(TargetType.Player, nearPlayerEID))
                    {
                        int nearEID = PlayerIdLookup.GetStored(TargetType.Player, nearPlayerEID);
                        p2Body = PlayerBodies.Get(TargetType.Player, nearEID);

                        if (p2Body == null)
                            continue;

                        // The distance is measured between the centres of mass of the two
                        // rigidbodies.
                        float sqrDistance = Vector3.SqrMagnitude(p1Body.worldCenterOfMass - p2Body.worldCenterOfMass);

                        if (sqrDistance < ENEMY_PLAYER_MAX_DISTANCE_SQUARED)
                        {
                            // The first-contact event fires when the teammate had no set or an
                            // empty set, so it is sent again after every enemy has moved out of
                            // range.
                            if (_playersNearEnemies.TryGetValue(otherPlayer, out temporalHashSetToStorePlayersNear) == false || temporalHashSetToStorePlayersNear.Count == 0)
                            {
                                // TryGetValue leaves the out value null when the key is missing,
                                // so null here means no set exists yet and one is created.
                                if (temporalHashSetToStorePlayersNear == null)
                                {
                                    temporalHashSetToStorePlayersNear = new HashSet<int>();
                                    _playersNearEnemies.Add(otherPlayer, temporalHashSetToStorePlayersNear);
                                }

                                string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700066895), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(otherPlayer), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700066897), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(nearPlayerEID), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                                string eventName = ResourceStrings.Lookup(-700067238);

                                if (_databaseOpened)
                                {
                                    _builder.Length = 0;
                                    for (var k = 0; k < components.Length; ++k)
                                    {
                                        _builder.Append(components[k]);
                                    }

                                    var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                                    _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                                    _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                                    OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                                }
                            }

                            // Adding each enemy once keeps the set an exact list of enemies in
                            // range.
                            if (temporalHashSetToStorePlayersNear.Contains(nearPlayerEID) == false)
                            {
                                temporalHashSetToStorePlayersNear.Add(nearPlayerEID);
                            }
                        }
                        else
                        {
                            // An enemy that leaves range is removed. Once the set is empty, the
                            // next approach sends the event again.
                            if (_playersNearEnemies.TryGetValue(otherPlayer, out temporalHashSetToStorePlayersNear))
                            {
                                temporalHashSetToStorePlayersNear.Remove(nearPlayerEID);
                            }
                        }
                    }
                }
            }
        }

        // Clears the scratch lists left from the last call before the heal pass starts.
        _sRemoveHealingList.Clear();
        _sAddHealingList.Clear();

        // Counts elapsed time for each open heal. For example, with a delta of 0.2, a fresh entry
        // goes 0, 0.2, 0.4, and on the third call 0.4 + 0.2 = 0.6 reaches SEND_RATE, so the event
        // is sent and the entry removed.
        foreach(var entry in _healedAtTimeList)
        {
            // The elapsed time is only tested here. The stored value changes later through
            // _sAddHealingList, after enumeration ends.
            healingTotalTime = entry.Value + deltaTime;

            if (healingTotalTime >= SEND_RATE)
            {
                // When the healed player is not the local player, the closing event names the
                // target. When it is the local player, a different label and event name are used.
                if (PlayerRegistry.IsPlayer(TargetType.Player, entry.Key) == false)
                {
                    string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067329), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(entry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                    string eventName = ResourceStrings.Lookup(-700066915);

                    if (_databaseOpened)
                    {
                        _builder.Length = 0;
                        for (int k = 0; k < components.Length; ++k)
                        {
                            _builder.Append(components[k]);
                        }

                        var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                        _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                        _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                    }
                }
                else
                {
                    string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067547), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(entry.Key), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                    string eventName = ResourceStrings.Lookup(-700066936);

                    if (_databaseOpened)
                    {
                        _builder.Length = 0;
                        for (int k = 0; k < components.Length; ++k)
                        {
                            _builder.Append(components[k]);
                        }

                        var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                        _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                        _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                    }
                }

                // Collected for removal after the loop, because removing from _healedAtTimeList
                // during foreach would throw.
                _sRemoveHealingList.Add(entry.Key);
            }
            else
            {
                // Entries under the limit get deltaTime added after the loop ends.
                _sAddHealingList.Add(entry.Key);
            }
        }

        for (i = _sRemoveHealingList.Count - 1; i >= 0; i--)
        {
            _healedAtTimeList.Remove(_sRemoveHealingList[i]);
        }

        for (i = _sAddHealingList.Count - 1; i >= 0; i--)
        {
            // Done apart from the enumeration for the same reason as the removals. Each collected
            // key is still present, because the two lists never share a key.
            _healedAtTimeList[_sAddHealingList[i]] += deltaTime;
        }
	}

    /// <summary>
    /// Only negative health values, which are damage, go on to HandleDamagingCase; zero or positive
    /// changes are ignored here.
    /// </summary>
    protected virtual void HandleOnPlayerHealthChanged(int attack, int defender, int health, TargetType damageSource)
	{
        bool attackerIsForPlayer = PlayerRegistry.IsPlayer(TargetType.Player, attack);
        bool defenderIsForPlayer = PlayerRegistry.IsPlayer(TargetType.Player, defender);

        _builder.Length = 0;

		if (health < 0)
		{
            HandleDamagingCase(attack, defender, health, attackerIsForPlayer, defenderIsForPlayer);
		}
	}

    /// <summary>
    /// health is the negative amount just taken. It reports near-death drops, adds damage that
    /// involves the local player, records who attacked whom, and sends base-attack and
    /// defend-teammate events.
    /// </summary>
    protected void HandleDamagingCase(int attack, int defender, int health, bool attackerIsForPlayer, bool defenderIsForPlayer)
	{
        // This ratio is read after the hit, so it already includes the damage.
        float defenderHealth = PlayerHealth.GetHealthPercentageRatio(TargetType.Player, defender);
        int playerEIDThatHeWasAttackingLast;
        HashSet<int> temporalHashSetToStorePlayersNear;
        float currentValue;

        // The local player was hit. This is reported once per drop below the threshold, and the
        // damage is always added under the attacker.
        if (defenderIsForPlayer)
        {
            // The _playersNearDeath check makes one drop give one event, however many hits follow
            // while health stays low.
            if(defenderHealth < DEATH_THRESHOLD && _playersNearDeath.Contains(defender) == false)
            {
                string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700066874), (defenderHealth * 100).ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                string eventName = ResourceStrings.Lookup(-700066834);

                if (_databaseOpened)
                {
                    _builder.Length = 0;
                    for (int i = 0; i < components.Length; ++i)
                    {
                        _builder.Append(components[i]);
                    }

                    var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                    _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                    _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                    OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                }

                _playersNearDeath.Add(defender);
            }

            // Creates the inner map and the zero entry on first use, so the sum below never misses
            // a key.
            if (_damageDataDictionary.ContainsKey(attack) == false)
            {
                _damageDataDictionary.Add(attack, new Dictionary<int, float>());
            }

            if (_damageDataDictionary[attack].ContainsKey(defender) == false)
            {
                _damageDataDictionary[attack].Add(defender, 0f);
            }

            // Adds the negative delta. For example, -30 stored plus -20 now gives -50.
            currentValue = _damageDataDictionary[attack][defender];
            _damageDataDictionary[attack][defender] = currentValue + health;
        }
        else
        {
            // Someone other than the local player was hit. Only a hit by the local player adds
            // damage, but any such hit updates _attackingAttackedList at the end of this branch.
            if (attackerIsForPlayer)
            {
                if (defenderHealth < DEATH_THRESHOLD && _playersNearDeath.Contains(defender) == false)
                {
                    string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067050), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(defender), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700066874), (defenderHealth * 100).ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                    string eventName = ResourceStrings.Lookup(-700067009);

                    if (_databaseOpened)
                    {
                        _builder.Length = 0;
                        for (int i = 0; i < components.Length; ++i)
                        {
                            _builder.Append(components[i]);
                        }

                        var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                        _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                        _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                    }

                    _playersNearDeath.Add(defender);
                }

                if (_damageDataDictionary.ContainsKey(attack) == false)
                {
                    _damageDataDictionary.Add(attack, new Dictionary<int, float>());
                }

                if (_damageDataDictionary[attack].ContainsKey(defender) == false)
                {
                    // This writes through the indexer, which here has the same effect as Add in
                    // the defender branch because the key is known to be missing.
                    _damageDataDictionary[attack][defender] = 0f;
                }

                currentValue = _damageDataDictionary[attack][defender];
                _damageDataDictionary[attack][defender] = currentValue + health;
            }
            else if (defenderHealth < DEATH_THRESHOLD && _playersNearDeath.Contains(defender) == false)
            {
                // When neither side is the local player, the drop is reported only for defenders
                // outside the local player's group.
                if (PlayerRegistry.IsSameGroupAsPlayer(TargetType.Player, defender) == false)
                {
                    string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067050), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(defender), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700066874), (defenderHealth * 100).ToString(), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                    string eventName = ResourceStrings.Lookup(-700067009);

                    if (_databaseOpened)
                    {
                        _builder.Length = 0;
                        for (int i = 0; i < components.Length; ++i)
                        {
                            _builder.Append(components[i]);
                        }

                        var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                        _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                        _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                    }

                    _playersNearDeath.Add(defender);
                }
            }

            // Records that the attacker's latest target is this defender, overwriting any earlier
            // target. The defender is never the local player here.
            _attackingAttackedList[attack] = defender;
        }

        // Sent whenever the hit player is in _enemyPlayersAttackingBase, and it names the
        // attacker.
        if (_enemyPlayersAttackingBase.Contains(defender))
        {
            string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700066969), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(attack), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

            string eventName = ResourceStrings.Lookup(-700067069);

            if (_databaseOpened)
            {
                _builder.Length = 0;
                for (int i = 0; i < components.Length; ++i)
                {
                    _builder.Append(components[i]);
                }

                var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
            }
        }

        playerEIDThatHeWasAttackingLast = -1;
        // Looks up whom the defender last attacked. If the defender never attacked a non-local
        // player, nothing follows.
        if (_attackingAttackedList.TryGetValue(defender, out playerEIDThatHeWasAttackingLast))
		{
            temporalHashSetToStorePlayersNear = null;

			// The proximity set belongs to the player the defender was attacking; it exists only
			// for members of the local player's group.
			if(_playersNearEnemies.TryGetValue(playerEIDThatHeWasAttackingLast, out temporalHashSetToStorePlayersNear))
			{
				// The event fires when the defender was in range of its own target and someone
				// other than that target hit it. The event names the attacker and the player who
				// was being attacked.
				if(temporalHashSetToStorePlayersNear.Contains(defender) && attack != playerEIDThatHeWasAttackingLast)
				{
                    string[] components = { ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700076865), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(attack), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700076909), ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerEIDThatHeWasAttackingLast), ResourceStrings.Lookup(-700117507), ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349), MatchClock.GetMatchTime().ToString(), ResourceStrings.Lookup(-700067367) };

                    string eventName = ResourceStrings.Lookup(-700066982);

                    if (_databaseOpened)
                    {
                        _builder.Length = 0;
                        for (int i = 0; i < components.Length; ++i)
                        {
                            _builder.Append(components[i]);
                        }

                        var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
                        _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
                        _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

                        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
                    }
                }
			}
		}
	}

    /// <summary>
    /// Removes the named player's entries from the per-player maps and sets. It does not touch
    /// _cpuDamageDataDictionary or other players' entries.
    /// </summary>
    void ResetDataOnDeath(BaseEventArgs args)
    {
        _enemyPlayersAttackingBase.Remove(args.playerId);
        _healedAtTimeList.Remove(args.playerId);
        _playersNearEnemies.Remove(args.playerId);
        _attackingAttackedList.Remove(args.playerId);
        _playersNearDeath.Remove(args.playerId);
        _damageDataDictionary.Remove(args.playerId);
    }

    /// <summary>
    /// Sends one overlay event: the components joined as its data, while the database is open.
    /// </summary>
    protected void OWTrigger(string eventName, string[] components)
    {
        // Each inline send in this class follows this same pattern. A false flag drops the event
        // without sending or queuing it.
        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < components.Length; ++i)
            {
                _builder.Append(components[i]);
            }

            var _owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            _owGameEvent.SetName(GameObjectUtils.RoundTripUtf8(eventName));
            _owGameEvent.SetData(GameObjectUtils.RoundTripUtf8(_builder.ToString()));

            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(GameEventsGateway.GetNativeHandle(), ref _owGameEvent);
        }
    }

    /// <summary>
    /// Runs when the game-events connection reports loss. From then on the flag stops every send in
    /// this class.
    /// </summary>
    void OnConnectionLost()
    {
        _databaseOpened = false;
        // Adds the same callback again to the connection-lost listeners.
        GameEventsGateway.AddConnectionLostListener(OnConnectionLost);
    }
}
