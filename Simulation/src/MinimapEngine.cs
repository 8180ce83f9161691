/*
 * Drives the minimap. World positions are mapped onto the map by x and z within the bounds from
 * SetWorldBounds. The local player's marker and facing are refreshed on every pass of a
 * task-runner loop, while other players' markers are shown, hidden and moved on every tenth pass.
 * Player, radar and spotting events subscribed in OnDependenciesInjected fill _pingedPlayers with
 * player ids and _pingedPlayerInfo with per-player state keyed by machine id, and the loop reads
 * both. The view, camera, bounds and texture come through setters and must be set before the
 * events and loop use them. RegisterListeners detaches every handler attached on injection and is
 * also called when the main player disconnects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

sealed class MinimapEngine : IDependencyAware
{
    MinimapView _minimap;
    Vector3 _minPos;
    Vector3 _maxPos;
    Texture _minimapTexture;
    PlayerRadarState _playerInfo;

    /// <summary>
    /// Longest-range radar among the main player's radars; only enemies reported against this radar
    /// change IsInEnemyRadar.
    /// </summary>
    CubeEnemyRadar _maxRadar;
    /// <summary>
    /// All radars registered for the main player; FindMaxRadarObj searches this list when _maxRadar
    /// is removed.
    /// </summary>
    List<CubeEnemyRadar> _cubeRadar = new List<CubeEnemyRadar>();
    
    ITaskRoutine _minmapUpdateTask;
    /// <summary>
    /// Player ids the loop walks; each id here needs a _pingedPlayerInfo entry under its resolved
    /// machine id, or the indexers in the update methods throw.
    /// </summary>
    List<int> _pingedPlayers = new List<int>();
    Dictionary<int, PlayerRadarState> _pingedPlayerInfo = new Dictionary<int, PlayerRadarState>();

    SimulationCamera _simulationCamera;

    /// <summary>
    /// Starts as an empty delegate, so UpdateFrame can invoke it with no listeners and after every
    /// listener has been removed.
    /// </summary>
    Action<float> _onMinimapPing = delegate { };

    [Inject] public NameIdRegistry          PlayerRegistry        { private get; set; }
    [Inject] public TargetRegistry          TeamService           { private get; set; }
    [Inject] public TargetHierarchyMap      PlayerIdResolver      { private get; set; }
    [Inject] public RigidbodyRegistry       PlayerViewProvider    { private get; set; }
    [Inject] public CubeEnemyRadarNotifier  RadarEvents           { private get; set; }
    [Inject] public EventBus                PlayerEvents          { private get; set; }
    [Inject] public EntityEventHub          PlayerLifecycleEvents { private get; set; }
    [Inject] public EventBusService         PlayerSpottedEvents   { private get; set; }

    /// <summary>
    /// Synchronized locks on this instance, so adds and removes from different threads do not lose
    /// updates to the delegate.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddUpdateListener(Action<float> listener)
    {
        _onMinimapPing += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveUpdateListener(Action<float> listener)
    {
        _onMinimapPing -= listener;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        PlayerEvents.SubscribePlayerRegistered(OnPlayerConnected);
        PlayerEvents.SubscribePlayerDisconnected(OnPlayerDisconnected);
        PlayerEvents.SubscribePlayerRegistered(OnSimulationPlayerCreated);
        PlayerLifecycleEvents.SubscribeEntityRemoved(OnDestroyVisualRepresentation);

        RadarEvents.AddEnemyAddedListener(RegisterCubeRadar);
        RadarEvents.AddEnemyStateListener(OnRadarStateChange);
        RadarEvents.AddEnemyRemovedListener(OnEnemyEnteredRadar);
        RadarEvents.AddEnemyUpdatedListener(OnEnemyLeftRadar);

        PlayerSpottedEvents.SubscribePlayerSpotted(OnPlayerSpotted);
        PlayerSpottedEvents.SubscribePlayerUnspotted(OnPlayerUnspotted);
        // The routine is only allocated here; it starts when the main player is registered or
        // created.
        _minmapUpdateTask = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(UpdateMinimapVisual);
    }

    public void RegisterListeners()
    {
        PlayerEvents.UnsubscribePlayerRegistered(OnPlayerConnected);
        PlayerLifecycleEvents.UnsubscribeEntityRemoved(OnDestroyVisualRepresentation);
        PlayerEvents.UnsubscribePlayerDisconnected(OnPlayerDisconnected);
        PlayerEvents.UnsubscribePlayerRegistered(OnSimulationPlayerCreated);

        RadarEvents.RemoveEnemyAddedListener(RegisterCubeRadar);
        RadarEvents.RemoveEnemyStateListener(OnRadarStateChange);
        RadarEvents.RemoveEnemyRemovedListener(OnEnemyEnteredRadar);
        RadarEvents.RemoveEnemyUpdatedListener(OnEnemyLeftRadar);

        PlayerSpottedEvents.UnsubscribePlayerSpotted(OnPlayerSpotted);
        PlayerSpottedEvents.UnsubscribePlayerUnspotted(OnPlayerUnspotted);
    }

    /// <summary>
    /// Clears IsInEnemyRadar only for a tracked non-main player and only when the reporting radar
    /// is _maxRadar; reports from smaller radars are ignored.
    /// </summary>
    void OnEnemyLeftRadar(int playerId, CubeEnemyRadar radar)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        if (!TeamService.IsPlayer(TargetType.Player, playerId) && _pingedPlayerInfo.ContainsKey(machineId))
        {
            PlayerRadarState info = _pingedPlayerInfo[machineId];
            if (radar == _maxRadar)
                info.IsInEnemyRadar = false;
        }
    }

    /// <summary>
    /// Sets IsInEnemyRadar under the same conditions; UpdateMapIndicatorForPlayer reads the flag on
    /// its next tenth pass.
    /// </summary>
    void OnEnemyEnteredRadar(int playerId, CubeEnemyRadar radar)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        if (!TeamService.IsPlayer(TargetType.Player, playerId) && _pingedPlayerInfo.ContainsKey(machineId))
        {
            PlayerRadarState info = _pingedPlayerInfo[machineId];
            if (radar == _maxRadar)
                info.IsInEnemyRadar = true;
        }
    }

    /// <summary>
    /// Pings at once for enemies outside the player's group; Disable also pings later when a
    /// spotted player's marker becomes visible.
    /// </summary>
    void OnPlayerSpotted(int playerId)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        if (!TeamService.IsPlayer(TargetType.Player, playerId) && _pingedPlayerInfo.ContainsKey(machineId))
        {
            PlayerRadarState info = _pingedPlayerInfo[machineId];
            info.IsSpotted = true;
            if (!TeamService.IsSameGroupAsPlayer(TargetType.Player, playerId))
                _minimap.PingSpottedPlayer(playerId);
        }
    }

    void OnPlayerUnspotted(int playerId)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        if (!TeamService.IsPlayer(TargetType.Player, playerId) && _pingedPlayerInfo.ContainsKey(machineId))
        {
            PlayerRadarState info = _pingedPlayerInfo[machineId];
            info.IsSpotted = false;
        }
    }

    public void SetMinimapView(MinimapView view)
    {
        _minimap = view;
    }

    public void SetSimulationCamera(SimulationCamera camera)
    {
        _simulationCamera = camera;
    }

    public void SetBasePosition(Vector3 position, bool neutral)
    {
        _minimap.SetBasePosition(CalculateMinimapPosition(position), neutral);
    }
    public void SetTowerPosition(Vector3 position, int id)
    {
        _minimap.SetTowerPosition(CalculateMinimapPosition(position), id);
    }
    public void SetTowerTeam(bool team, int id)
    {
        _minimap.SetTowerTeam(team, id);
    }

    public void SetWorldBounds(Vector3 minPos, Vector3 maxPos)
    {
        _minPos = minPos;
        _maxPos = maxPos;
    }

    public void SetRadarTexture(Texture tex)
    {
        _minimapTexture = tex;
    }

    /// <summary>
    /// The main player gets the self-marker state; any other player is tracked using
    /// profile.activeIndex as its machine id key.
    /// </summary>
    void OnPlayerConnected(PlayerInfo player)
    {
        if (TeamService.IsPlayer(TargetType.Player, player.playerId))
            RegisterMainPlayer(player.playerId);
        else
            AddNewPlayer(player.playerId, player.profile.activeIndex);
    }

    void OnPlayerDisconnected(BaseEventArgs args)
    {
        int playerId = args.playerId;
        if (TeamService.IsPlayer(TargetType.Player, playerId))
            OnMainPlayerRemoved();
        else
            RemovePlayer(playerId);
    }

    /// <summary>
    /// Registered on the same event as OnPlayerConnected; for other players it re-adds the id to
    /// _pingedPlayers without duplicates, for example after OnDestroyVisualRepresentation removed
    /// it.
    /// </summary>
    void OnSimulationPlayerCreated(PlayerInfo player)
    {
        int participatingPlayerId = player.playerId;
        if (TeamService.IsPlayer(TargetType.Player, participatingPlayerId))
        {
            _minimap.RegisterMainPlayer();
            _minmapUpdateTask.Start(true);
            SetMinimapActive(true);
        }
        else
        {
            if (!_pingedPlayers.Contains(participatingPlayerId))
                _pingedPlayers.Add(participatingPlayerId);
        }
    }

    /// <summary>
    /// For another player the marker is hidden and the id leaves the loop, but the
    /// _pingedPlayerInfo entry is kept, so spotting and radar events still update it.
    /// </summary>
    void OnDestroyVisualRepresentation(int destroyingEntityId)
    {
        if (TeamService.IsPlayer(TargetType.Player, destroyingEntityId))
        {
            _minimap.UnregisterMainPlayer();
            if (_minmapUpdateTask != null)
                _minmapUpdateTask.Stop();
            SetMinimapActive(false);
        }
        else
        {
            int machineId = PlayerIdResolver.GetStored(TargetType.Player, destroyingEntityId);

            if (_pingedPlayerInfo.ContainsKey(machineId))
            {
                PlayerRadarState info = _pingedPlayerInfo[machineId];
                Disable(info, false);
                _pingedPlayers.Remove(destroyingEntityId);
            }
        }
    }

    /// <summary>
    /// The marker rigidbody is looked up once here; UpdateSelfMapIndicator re-resolves it when its
    /// GameObject goes inactive.
    /// </summary>
    void RegisterMainPlayer(int participatingEntityId)
    {
        _playerInfo = new PlayerRadarState();
        _playerInfo.PlayerId = participatingEntityId;
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, participatingEntityId);
        _playerInfo.Rigidbody = PlayerViewProvider.Get(TargetType.Player, machineId);
        _minimap.RegisterMainPlayer();
        _minmapUpdateTask.Start(true);
        _minimap.OnInitialGuiDisabled();
    }

    void ResolveOwningComponenets()
    {
        int entityId = PlayerIdResolver.GetStored(TargetType.Player, _playerInfo.PlayerId);
        _playerInfo.Rigidbody = PlayerViewProvider.Get(TargetType.Player, entityId);
    }

    void OnMainPlayerRemoved()
    {
        _minimap.UnregisterMainPlayer();
        if (_minmapUpdateTask != null)
            _minmapUpdateTask.Stop();
        SetMinimapActive(false);
        RegisterListeners();
    }

    void SetMinimapActive(bool active)
    {
        _minimap.gameObject.SetActive(active);
    }

    /// <summary>
    /// Uses GetValue rather than GetStored to turn the id into a player id; only the main player's
    /// radars are kept, and _maxRadar tracks the largest GetRange seen.
    /// </summary>
    void RegisterCubeRadar(int player, CubeEnemyRadar radar)
    {
        int playerId = PlayerIdResolver.GetValue(TargetType.Player, player);
        bool main = TeamService.IsPlayer(TargetType.Player, playerId);

        if (main)
        {
            _cubeRadar.Add(radar);
            if (_maxRadar == null || radar.GetRange() > _maxRadar.GetRange())
            {
                _maxRadar = radar;
            }
        }
    }

    /// <summary>
    /// Any state change removes the radar from the list, whatever newState is; if it was the
    /// longest-range one, the next longest is searched.
    /// </summary>
    void OnRadarStateChange(int player, bool newState, CubeEnemyRadar radarObject)
    {
        int playerId = PlayerIdResolver.GetValue(TargetType.Player, player);
        bool main = TeamService.IsPlayer(TargetType.Player, playerId);

        if (main)
        {
            _cubeRadar.Remove(radarObject);
            if (radarObject == _maxRadar)
            {
                _maxRadar = null;
                FindMaxRadarObj();
            }
        }
    }

    /// <summary>
    /// Starts from 0 with a strict comparison, so _maxRadar stays null when the list is empty or
    /// every range is zero or less, and the first of equal ranges wins.
    /// </summary>
    void FindMaxRadarObj()
    {
        float distance = 0;
        for (int i = 0; i < _cubeRadar.Count; i++)
        {
            float newDistanace = _cubeRadar[i].GetRange();
            if(newDistanace > distance)
            {
                distance = newDistanace;
                _maxRadar = _cubeRadar[i];
            }
        }

    }

    public void ApplyRadarTexture()
    {
        _minimap.SetTexture(_minimapTexture);
    }

    public void UpdateFrame(float duration)
    {
        _onMinimapPing(duration);
    }

    /// <summary>
    /// Indexes the dictionary directly, so a player without an entry throws KeyNotFoundException;
    /// the entry is removed last, after the marker is hidden and unregistered.
    /// </summary>
    void RemovePlayer(int playerId)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        PlayerRadarState info = _pingedPlayerInfo[machineId];
        Disable(info, false);
        _pingedPlayers.Remove(playerId);
        _minimap.UnregisterPlayer(playerId);
        _pingedPlayerInfo.Remove(machineId);
    }

    /// <summary>
    /// Overwrites any earlier entry for the same machine id, but adds the player id to
    /// _pingedPlayers without checking for duplicates.
    /// </summary>
    void AddNewPlayer(int persistentPlayerId, int machineId)
    {
        _pingedPlayers.Add(persistentPlayerId);
        PlayerRadarState info = new PlayerRadarState();
        info.PlayerId = persistentPlayerId;
        info.Rigidbody = PlayerViewProvider.Get(TargetType.Player, machineId);
        _pingedPlayerInfo[machineId] = info;

        string teamName = string.Empty;
        PlayerRegistry.TryGetName(persistentPlayerId, out teamName);
        int otherTeamId = MachineRegistry.GetCurrentLevel();
        int otherId = MachineRegistry.GetLevelByName(teamName);
        // The third argument is true only when the current level differs from GetMaxLevel and
        // equals the level looked up by the name from PlayerRegistry.
        _minimap.RegisterPlayer(persistentPlayerId, TeamService.IsSameGroupAsPlayer(TargetType.Player, persistentPlayerId), otherTeamId != MachineRegistry.GetMaxLevel() && otherTeamId == otherId);
    }

    /// <summary>
    /// Endless coroutine with one pass per task-runner step. updateCount cycles from 0 to 9, so
    /// other players are processed on passes 0, 10, 20 and so on, while the main marker updates on
    /// every pass. Taking the modulo before the increment keeps the counter from growing.
    /// </summary>
    IEnumerator UpdateMinimapVisual()
    {
        int i, playerId;
        int updateCount = 0;

        while (true)
        {
            updateCount %= 10;

            UpdateSelfMapIndicator();

            for (i = 0; updateCount == 0 && i < _pingedPlayers.Count; i++)
            {
                playerId = _pingedPlayers[i];
                UpdateMapIndicatorForPlayer(playerId);
                UpdatePlayerPosition(playerId);
            }

            updateCount++;

            yield return null;
        }
    }

    /// <summary>
    /// Decides visibility in priority order: same group is always shown; suppressed and not spotted
    /// is always hidden; otherwise the marker shows when inside _maxRadar, AlertLevel is above 0,
    /// or the player is spotted. Example: a suppressed but spotted player falls through and is
    /// shown because IsSpotted is true.
    /// </summary>
    void UpdateMapIndicatorForPlayer(int player)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, player);
        PlayerRadarState info = _pingedPlayerInfo[machineId];

        if (TeamService.IsSameGroupAsPlayer(TargetType.Player, player))
        {
            Disable(info, true);
            return;
        }

        if (info.IsSuppressed && !info.IsSpotted)
        {
            Disable(info, false);
            return;
        }

        Disable(info, info.IsInEnemyRadar || info.AlertLevel > 0 || info.IsSpotted);
    }

    /// <summary>
    /// Needs _playerInfo from RegisterMainPlayer and the camera from SetSimulationCamera; skips the
    /// update while the rigidbody is null.
    /// </summary>
    void UpdateSelfMapIndicator()
    {
        if (_playerInfo.Rigidbody != null)
        {
            if (!_playerInfo.Rigidbody.gameObject.activeInHierarchy)
            {
                ResolveOwningComponenets();
            }
            Rigidbody rigidbody = _playerInfo.Rigidbody;
            Vector2 position;
            position = CalculateMinimapPosition(rigidbody.worldCenterOfMass);
            Vector3 euler;
            Quaternion cameraDir, playerDir;

            // Only yaw is kept, moved to the z axis with its sign flipped to give a flat rotation
            // for the map; a yaw of 90 degrees becomes z = -90.
            euler = _simulationCamera.transform.rotation.eulerAngles;
            euler.z = -euler.y;
            euler.x = 0;
            euler.y = 0;
            cameraDir = Quaternion.Euler(euler);

            euler = rigidbody.rotation.eulerAngles;
            euler.z = -euler.y;
            euler.x = 0;
            euler.y = 0;
            playerDir = Quaternion.Euler(euler);

            _minimap.UpdatePlayerSprite(position, playerDir, cameraDir);
        }
    }

    /// <summary>
    /// Hidden markers are not moved, so their sprite keeps its last position until shown again.
    /// </summary>
    void UpdatePlayerPosition(int playerId)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        PlayerRadarState info = _pingedPlayerInfo[machineId];
        if(!info.IsVisible)
            return;
        
        Rigidbody physicsComp = info.Rigidbody;
        if (physicsComp != null)
        {
            Vector2 position = CalculateMinimapPosition(physicsComp.worldCenterOfMass);
            _minimap.UpdateSprite(playerId, position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Normalizes x and world z between the bounds: with _minPos.x -100, _maxPos.x 100 and x 50,
    /// the result x is 150 / 200 = 0.75. Points outside the bounds give values below 0 or above 1,
    /// and equal bounds on an axis divide by zero, giving infinity or NaN.
    /// </summary>
    Vector2 CalculateMinimapPosition(Vector3 worldPosition)
    {
        Vector2 minimapPosition = Vector2.zero;
        minimapPosition.x = (worldPosition.x - _minPos.x) / (_maxPos.x - _minPos.x);
        minimapPosition.y = (worldPosition.z - _minPos.z) / (_maxPos.z - _minPos.z);
        return minimapPosition;
    }

    /// <summary>
    /// Sets visibility to the enabled argument; the view is only told when the value changes, and a
    /// marker that becomes visible while spotted is pinged.
    /// </summary>
    void Disable(PlayerRadarState info, bool enabled)
    {
        if (info.IsVisible != enabled)
        {
            info.IsVisible = enabled;
            _minimap.Enable(info.PlayerId, info.IsVisible);

            if (enabled && info.IsSpotted)
                _minimap.PingSpottedPlayer(info.PlayerId);
        }
    }

    #region Public Methods

    /// <summary>
    /// Returns false for players with no tracked entry.
    /// </summary>
    public bool IsPlayerEnabled(int playerId)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        return _pingedPlayerInfo.ContainsKey(machineId) && _pingedPlayerInfo[machineId].IsVisible;
    }

    /// <summary>
    /// AlertLevel accumulates; any total above 0 keeps an unsuppressed enemy visible, and negative
    /// values can bring it back down.
    /// </summary>
    public void AddAlertLevel(int playerId, int value)
    {
        int machineId = PlayerIdResolver.GetStored(TargetType.Player, playerId);
        if(_pingedPlayerInfo.ContainsKey(machineId))
        {
            PlayerRadarState info = _pingedPlayerInfo[machineId];
            info.AlertLevel += value;
        }
    }

    /// <summary>
    /// Unlike the other public methods, the id is used directly as the dictionary key; unknown ids
    /// are ignored.
    /// </summary>
    public void SetPlayerSuppressed(int playerId, bool isDisabled)
    {
        if (_pingedPlayerInfo.ContainsKey(playerId))
        {
            _pingedPlayerInfo[playerId].IsSuppressed = isDisabled;
        }
    }

    #endregion

    /// <summary>
    /// This is a class, so handlers that copy an entry from _pingedPlayerInfo into a local and
    /// change its fields also change the stored entry.
    /// </summary>
    sealed class PlayerRadarState
    {
        public int PlayerId;
        public bool IsVisible;
        public bool IsInEnemyRadar;
        public int AlertLevel;
        public bool IsSuppressed;
        public bool IsSpotted;
        public Rigidbody Rigidbody;
    }
}
