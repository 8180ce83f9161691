using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.Context;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker;
using UnityEngine;

internal struct CounterBlock
{
    public uint Counter1;
    public uint Counter2;
    public uint Counter3;
    public uint Counter4;
    public uint Counter5;
    public uint Counter6;
    public uint Counter7;

    public CounterBlock(CounterBlock c)
    {
        Counter1 = c.Counter1;
        Counter2 = c.Counter2;
        Counter3 = c.Counter3;
        Counter4 = c.Counter4;
        Counter5 = c.Counter5;
        Counter6 = c.Counter6;
        Counter7 = c.Counter7;
    }

    public void Reset()
    {
        Counter1 = 0;
        Counter2 = 0;
        Counter3 = 0;
        Counter4 = 0;
        Counter5 = 0;
        Counter6 = 0;
        Counter7 = 0;
    }
}

internal sealed class CubeLayoutHost
{
    GameObject layoutContainer;
    static CubeLayoutHost instance;

    public static CubeLayoutHost Instance()
    {
        if (instance == null)
        {
            instance = new CubeLayoutHost();
        }
        return instance;
    }

    /// <summary>
    /// Lazily creates the layout container once per host. Any same-named object already in the
    /// scene is destroyed first so only this host's copy remains. Unity's Destroy is deferred, so
    /// both objects coexist until the end of the frame.
    /// </summary>
    public Transform GetLayoutTransform()
    {
        if (this.layoutContainer == null)
        {
            this.layoutContainer = GameObject.Find(ResourceStrings.Lookup(-700055698));
            if (this.layoutContainer != null)
            {
                UnityEngine.Object.Destroy(this.layoutContainer);
            }
            this.layoutContainer = new GameObject(ResourceStrings.Lookup(-700055698));
            this.layoutContainer.AddComponent<Mothership.CubeLayoutAdjuster>();
            var _unityContext = UnityEngine.Object.FindObjectOfType(typeof(UnityContext)) as UnityContext;
            // With no UnityContext in the scene, the container stays at the scene root.
            if (_unityContext != null)
            {
                this.layoutContainer.transform.parent = _unityContext.transform;
            }
        }
        return this.layoutContainer.transform;
    }
}

/// <summary>
/// Tracks which of the local player's modules are ready, charges and refunds power on activation,
/// and starts a per-type cooldown. Remote players' modules are kept only so their powered state can
/// be mirrored from the network.
/// </summary>
internal sealed class ModuleCooldownEngine : INodeEngine<INode>, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, ITickable
{
    Dictionary<ModuleType, List<IModuleController>> moduleTypeCoordinatesDictionary = new Dictionary<ModuleType, List<IModuleController>>();
    Dictionary<ModuleType, List<IModuleController>> cachedModules = new Dictionary<ModuleType, List<IModuleController>>();
    /// <summary>
    /// The three per-type arrays are indexed by (int)ModuleType, so every ModuleType value used
    /// here must be 0..2. Only slots 0 and 2 are filled from weapon stats; slot 1 keeps a zero cost
    /// and zero cooldown.
    /// </summary>
    float[] currentCoolDownTime = new float[3];
    float[] moduleActivationNeededMana = new float[3];
    /// <summary>
    /// Despite the name, this holds the Time.realtimeSinceStartup value at which the type's
    /// cooldown began. A value of 0 means no cooldown is pending.
    /// </summary>
    float[] timeBesfreActivation = new float[3];
    /// <summary>
    /// Last interactable state sent per type. It keeps _ChangeBarUsability from re-sending the same
    /// state every tick.
    /// </summary>
    bool[] bar_Module_Checks = new bool[3];
    ModuleMessage _moduleNetParam = new ModuleMessage();
    HashSet<IModuleController> moduleInUse = new HashSet<IModuleController>();
    Dictionary<int, Dictionary<ModuleType, List<IModuleController>>> otherPlayersModules = new Dictionary<int, Dictionary<ModuleType, List<IModuleController>>>();
    Simulation.IPowerBarDataComponent powerbarDataComponent;
    /// <summary>
    /// Set when a cancellation refund arrives while a key press is being handled, so that press
    /// does not also start a cooldown.
    /// </summary>
    bool activationRefunded;

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    internal TargetRegistry PlayerInfo { private get; set; }

    [Inject]
    internal ModuleEvents ModuleEvents { private get; set; }

    [Inject]
    internal ModuleStateController ModuleStateController { private get; set; }

    [Inject]
    internal NetworkSender NetworkEventSender { private get; set; }

    [Inject]
    internal ModuleEventDispatcher ModuleEventsProvider { private get; set; }

    [Inject]
    internal WeaponStatsProvider WeaponStatsProvider { private get; set; }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // All bars start as interactable, so the first low-power tick is the one that disables
        // them.
        for (int i = 0; i < 3; i++)
        {
            bar_Module_Checks[i] = true;
        }
        WeaponStatsProvider.WhenInitialized(_OnWeaponStatsLoaded);
        ModuleEvents.AddActivationListener(_OnActivationKeyDown);
        ModuleEventsProvider.AddHandler(_OnModuleActivationCancelled);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        WeaponStatsProvider.RemoveWhenInitialized(_OnWeaponStatsLoaded);
        ModuleEvents.RemoveActivationListener(_OnActivationKeyDown);
        ModuleEventsProvider.RemoveHandler(_OnModuleActivationCancelled);
    }

    void ITickable.Tick(float dt)
    {
        foreach (var keyPairModules in moduleTypeCoordinatesDictionary)
        {
            var modules = keyPairModules.Value;
            ModuleType currentModuleType = keyPairModules.Key;
            if (!cachedModules.ContainsKey(currentModuleType))
                cachedModules.Add(currentModuleType, new List<IModuleController>());
            // _IsReadyForActivation requires the ready list to be empty, so at most one module per
            // type becomes ready per tick. Each one is broadcast as ready exactly when it is
            // cached.
            for (var moduleIndex = 0; moduleIndex < modules.Count; moduleIndex++)
            {
                var currentComponent = modules[moduleIndex];
                // A shared per-type timestamp: every module of one type waits on the same
                // cooldown.
                float timeSinceActivation = timeBesfreActivation[(int)currentModuleType];
                if (_IsReadyForActivation(currentModuleType, currentComponent, timeSinceActivation))
                {
                    currentComponent.SetPowered(true);
                    NetworkEventSender.SendEvent(NetworkEvents.NetworkEvent.BroadcastActivateReadyEffect, _moduleNetParam.Configure(true, PlayerInfo.GetPlayerId(), moduleIndex, currentModuleType));
                    cachedModules[currentModuleType].Add(currentComponent);
                }
            }
            _ChangeBarUsability(currentModuleType);
        }
    }

    void _OnWeaponStatsLoaded()
    {
        WeaponSubCategory teleportCategory = new WeaponSubCategory(WeaponCategory.TeleportModule, WeaponSize.Medium);
        WeaponStatsData teleportStats = WeaponStatsProvider.GetWeaponStats(teleportCategory);
        currentCoolDownTime[2] = teleportStats.cooldownBetweenShots;
        moduleActivationNeededMana[2] = teleportStats.manaCost;
        WeaponSubCategory shieldCategory = new WeaponSubCategory(WeaponCategory.ShieldModule, WeaponSize.Medium);
        WeaponStatsData shieldStats = WeaponStatsProvider.GetWeaponStats(shieldCategory);
        currentCoolDownTime[0] = shieldStats.cooldownBetweenShots;
        moduleActivationNeededMana[0] = shieldStats.manaCost;
    }

    /// <summary>
    /// Refunds the mana and clears the timestamp to 0, which makes the type ready again on the next
    /// tick without waiting for its cooldown.
    /// </summary>
    void _OnModuleActivationCancelled(ModuleType moduleType, int moduleIndex)
    {
        int typeIndex = (int)moduleType;
        timeBesfreActivation[typeIndex] = 0f;
        powerbarDataComponent.powerValue += moduleActivationNeededMana[typeIndex];
        ModuleStateController.ResetModuleCooldown(moduleType);
        activationRefunded = true;
    }

    void _OnActivationKeyDown(ModuleType activatedModuleType)
    {
        // Shield and cloak are toggles. When overheated they pass the power check without paying,
        // and SetActive(false) below switches them off.
        bool isToggleable = activatedModuleType == ModuleType.ShieldModule || activatedModuleType == ModuleType.CloakModule;
        List<IModuleController> readyModules;
        if (cachedModules.TryGetValue(activatedModuleType, out readyModules) && readyModules.Count > 0)
        {
            // Cleared before the calls below, because a cancellation raised during them sets it
            // and must suppress the freeze.
            activationRefunded = false;
            IModuleController module = readyModules[0];
            if (!module.IsEnabled())
            {
                float moduleManaCost = moduleActivationNeededMana[(int)activatedModuleType];
                // Mana is charged only when the module is not overheated; an overheated toggle is
                // handled at no cost.
                if (powerbarDataComponent.powerValue - moduleManaCost >= 0f || isToggleable && module.IsOverheated())
                {
                    if (!module.IsOverheated())
                    {
                        powerbarDataComponent.powerValue -= moduleManaCost;
                        module.SetPowered(false);
                        // The module's position in the local list doubles as the index remote
                        // clients use to look it up in SetModuleEnabled.
                        int moduleIndex = moduleTypeCoordinatesDictionary[activatedModuleType].IndexOf(module);
                        NetworkEventSender.SendEvent(NetworkEvents.NetworkEvent.BroadcastActivateReadyEffect, _moduleNetParam.Configure(false, PlayerInfo.GetPlayerId(), moduleIndex, activatedModuleType));
                    }
                    module.SetLevel(moduleTypeCoordinatesDictionary[activatedModuleType].IndexOf(module));
                    if (isToggleable)
                    {
                        module.SetActive(!module.IsOverheated());
                    }
                    if (!module.IsOverheated() && !activationRefunded)
                    {
                        _FreezeModuleListImmediately(activatedModuleType, module);
                    }
                }
                else if (powerbarDataComponent.powerValue - moduleManaCost < 0f)
                {
                    ModuleStateController.ShowNotEnoughPower(activatedModuleType);
                    powerbarDataComponent.PlayNotEnoughPowerAnimation();
                    Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700161797), Fabric.EventAction.PlaySound);
                }
            }
        }
        else
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700161816), Fabric.EventAction.PlaySound);
        }
    }

    /// <summary>
    /// Removes one ready module. The cooldown starts and the bar locks only when the last ready
    /// module of the type is gone.
    /// </summary>
    void _FreezeModuleListImmediately(ModuleType type, IModuleController currentComponent)
    {
        cachedModules[type].Remove(currentComponent);
        if (cachedModules[type].Count == 0)
        {
            timeBesfreActivation[(int)type] = Time.realtimeSinceStartup;
            ModuleStateController.SetModuleInteractable(type, false);
            ModuleStateController.SetCurrentModuleCoolDown(type, currentCoolDownTime[(int)type]);
            bar_Module_Checks[(int)type] = false;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new[] { typeof(ModuleNode2), typeof(ModuleNode), typeof(Simulation.PowerBarNode) };
    }

    public void Add(INode obj)
    {
        if (obj is ModuleNode2)
        {
            var _cubeNode = obj as ModuleNode2;
            IModuleController moduleToCache = _cubeNode.moduleController;
            // GetLevel() is used as the owner's player id. Modules owned by the local player are
            // driven locally; all others are grouped by owner and type for network mirroring.
            if (PlayerInfo.IsPlayer(TargetType.Player, moduleToCache.GetLevel()))
            {
                ModuleType currentType = moduleToCache.GetModuleType();
                if (!moduleTypeCoordinatesDictionary.ContainsKey(currentType))
                    moduleTypeCoordinatesDictionary.Add(currentType, new List<IModuleController>());
                moduleTypeCoordinatesDictionary[currentType].Add(moduleToCache);
                moduleToCache.AddModuleListener(_LocalModuleActivatedHandler);
                moduleToCache.AddModuleChangedListener(_LocalModuleReadyHandler);
            }
            else
            {
                int uniqueId = moduleToCache.GetLevel();
                ModuleType moduleType = moduleToCache.GetModuleType();
                Dictionary<ModuleType, List<IModuleController>> byModuleType;
                if (!otherPlayersModules.TryGetValue(uniqueId, out byModuleType))
                {
                    byModuleType = new Dictionary<ModuleType, List<IModuleController>>();
                    otherPlayersModules[uniqueId] = byModuleType;
                }
                List<IModuleController> moduleComponents;
                if (!byModuleType.TryGetValue(moduleType, out moduleComponents))
                {
                    moduleComponents = new List<IModuleController>();
                    byModuleType[moduleType] = moduleComponents;
                }
                moduleComponents.Add(moduleToCache);
            }
        }
        else if (obj is ModuleNode)
        {
            ModuleNode _moduleDataNode = obj as ModuleNode;
            IPlayerProfile playerProfile = _moduleDataNode.playerProfile;
            playerProfile.AddPositionListener(_OnShieldFreezeRequested);
        }
        else if (obj is Simulation.PowerBarNode)
        {
            powerbarDataComponent = (obj as Simulation.PowerBarNode).powerBarDataComponent;
        }
    }

    public void Remove(INode obj)
    {
        if (obj is ModuleNode2)
        {
            var _cubeNode = obj as ModuleNode2;
            IModuleController moduleComp = _cubeNode.moduleController;
            // Only local modules are removed. Remote modules remain in otherPlayersModules.
            if (moduleComp.GetLevel() == PlayerInfo.GetPlayerId())
            {
                ModuleType myModuleType = moduleComp.GetModuleType();
                moduleTypeCoordinatesDictionary[myModuleType].Remove(moduleComp);
            }
        }
        else if (obj is ModuleNode)
        {
            ModuleNode _moduleDataNode = obj as ModuleNode;
            var playerProfile = _moduleDataNode.playerProfile;
            if (playerProfile != null)
                playerProfile.RemovePositionListener(_OnShieldFreezeRequested);
        }
        else if (obj is Simulation.PowerBarNode)
        {
            powerbarDataComponent = null;
        }
    }

    void _LocalModuleReadyHandler(ModuleType activatedModuleType, IModuleController readyModule)
    {
        moduleInUse.Remove(readyModule);
    }

    void _LocalModuleActivatedHandler(ModuleType activatedModuleType, IModuleController activatedModule)
    {
        cachedModules[activatedModuleType].Remove(activatedModule);
        moduleInUse.Add(activatedModule);
    }

    /// <summary>
    /// coordinatesAlongY is the list index broadcast by the owner. An unknown owner is ignored, but
    /// an unknown type or index for a known owner throws.
    /// </summary>
    public void SetModuleEnabled(bool isActivation, int uniqueID, int coordinatesAlongY, ModuleType activatedModuleType)
    {
        if (otherPlayersModules.ContainsKey(uniqueID))
        {
            otherPlayersModules[uniqueID][activatedModuleType][coordinatesAlongY].SetPowered(isActivation);
        }
    }

    /// <summary>
    /// Sends interactable=true only if the bar is currently locked, the player can afford the cost,
    /// and a module is ready. It sends false only if the bar is unlocked and the player cannot
    /// afford it, so each state change is sent once.
    /// </summary>
    void _ChangeBarUsability(ModuleType barModule)
    {
        if (powerbarDataComponent != null)
        {
            float moduleManaCost = moduleActivationNeededMana[(int)barModule];
            if ((powerbarDataComponent.powerValue - moduleManaCost >= 0f) && (cachedModules[barModule].Count > 0) && !bar_Module_Checks[(int)barModule])
            {
                ModuleStateController.SetModuleInteractable(barModule, true);
                bar_Module_Checks[(int)barModule] = true;
            }
            else if (bar_Module_Checks[(int)barModule] && (powerbarDataComponent.powerValue - moduleManaCost) < 0f)
            {
                ModuleStateController.SetModuleInteractable(barModule, false);
                bar_Module_Checks[(int)barModule] = false;
            }
        }
    }

    /// <summary>
    /// Ready means the cooldown is unset or has elapsed, no other module of the type is already
    /// cached as ready, and this module is not currently running.
    /// </summary>
    bool _IsReadyForActivation(ModuleType currentModuleType, IModuleController currentComponent, float timeSinceActivation)
    {
        return (timeSinceActivation == 0f || (Time.realtimeSinceStartup - timeSinceActivation) >= currentCoolDownTime[(int)currentModuleType])
            && !cachedModules[currentModuleType].Contains(currentComponent)
            && cachedModules[currentModuleType].Count < 1
            && !moduleInUse.Contains(currentComponent);
    }

    /// <summary>
    /// Remote freeze requests for the local shield start its cooldown at once. moduleIndex must be
    /// a valid index into the local shield list.
    /// </summary>
    void _OnShieldFreezeRequested(int playerId, int moduleIndex, int value)
    {
        if (PlayerInfo.IsPlayer(TargetType.Player, playerId))
        {
            var currentModule = moduleTypeCoordinatesDictionary[ModuleType.ShieldModule][moduleIndex];
            _FreezeModuleListImmediately(ModuleType.ShieldModule, currentModule);
        }
    }
}

/// <summary>
/// Holds the player level in element 0 of the loaded array. It stays null until the server answers
/// or UpdatePlayerLevel is called.
/// </summary>
internal sealed class PlayerLevelService : IDependencyAware, IPlayerLevel
{
    Action<uint> onplayerLevelChanged;
    Action<uint> onplayerLevelChangedAfterLoading;
    uint[] currentPlayerLevel;

    public PlayerLevelService()
    {
        onplayerLevelChanged = delegate { };
        onplayerLevelChangedAfterLoading = delegate { };
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        Initialize();
    }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    void Initialize()
    {
        var getSoldierLevelsRequest = RequestFactory.Create<PlayerLevelRequest>().SetAnswer(new ServiceAnswer<uint[]>(OnPlayerLevelLoaded, OnFailureDelegate));
        getSoldierLevelsRequest.Execute();
    }

    void OnPlayerLevelLoaded(uint[] playerLevelArray)
    {
        // A late server answer is ignored if a level was already set locally.
        if (currentPlayerLevel == null)
        {
            currentPlayerLevel = playerLevelArray;
            onplayerLevelChanged(currentPlayerLevel[0]);
        }
    }

    void OnFailureDelegate(ServiceBehaviour failureBehaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(failureBehaviour);
    }

    public void OnPlayerLevelChanged(Action<uint> callback)
    {
        // Late subscribers get the current level immediately, then later changes.
        if (currentPlayerLevel != null)
            callback(currentPlayerLevel[0]);
        onplayerLevelChanged += callback;
    }

    public void UnregisterOnPlayerLevelChanged(Action<uint> callback)
    {
        onplayerLevelChanged -= callback;
    }

    public void OnPlayerLevelChangedAfterLoading(Action<uint> callback)
    {
        onplayerLevelChangedAfterLoading += callback;
    }

    public void UnregisterOnPlayerLevelChangedAfterLoading(Action<uint> callback)
    {
        onplayerLevelChangedAfterLoading -= callback;
    }

    public void UpdatePlayerLevel(uint level)
    {
        if (currentPlayerLevel == null)
        {
            currentPlayerLevel = new uint[] { level };
        }
        else
        {
            currentPlayerLevel[0] = level;
        }
        onplayerLevelChanged(currentPlayerLevel[0]);
    }

    /// <summary>
    /// Throws NullReferenceException if called before any level is known.
    /// </summary>
    public uint GetPlayerLevel()
    {
        return currentPlayerLevel[0];
    }

    /// <summary>
    /// Fires on any different level, lower as well as higher, and does nothing before a level is
    /// known.
    /// </summary>
    bool _UpdatePlayerLevelIfNewLevelHigher(uint level)
    {
        if (currentPlayerLevel != null && currentPlayerLevel[0] != level)
        {
            currentPlayerLevel[0] = level;
            onplayerLevelChanged(currentPlayerLevel[0]);
            return true;
        }
        return false;
    }

    public bool SetPlayerLevelAfterLoad(uint level)
    {
        if (_UpdatePlayerLevelIfNewLevelHigher(level))
        {
            onplayerLevelChangedAfterLoading(level);
            return true;
        }
        return false;
    }
}

internal sealed class BoolEventSource
{
    Action<bool> onValueChanged = delegate { };

    /// <summary>
    /// Synchronized locks on this instance while listeners change. Notify reads the delegate
    /// without the lock, which is sound because each += or -= produces a new delegate instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddListener(Action<bool> listener)
    {
        onValueChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<bool> listener)
    {
        onValueChanged -= listener;
    }

    public void Notify(bool value)
    {
        onValueChanged(value);
    }
}

internal sealed class AltimeterInitializer : AltitudeTicker
{
    protected override int GetTickInterval()
    {
        return 2;
    }

    internal void InitializeAltimeter(Rigidbody rigidbody, ITicker ticker, float offset, IGameObjectFactory gameObjectFactory, AltimeterManager altimeterManager)
    {
        CubeAltimeter[] altimeters = rigidbody.GetComponentsInChildren<CubeAltimeter>();
        if (altimeters.Length == 0)
        {
            return;
        }
        base.Initialize(rigidbody, offset, ticker);
        _BuildHud(gameObjectFactory, altimeterManager);
    }

    void _BuildHud(IGameObjectFactory gameObjectFactory, AltimeterManager altimeterManager)
    {
        GameObject hudObject = gameObjectFactory.Build(ResourceStrings.Lookup(-700096389));
        AltimeterHud altimeterHud = hudObject.GetComponent<AltimeterHud>();
        altimeterHud.SetAltimeterManager(this, altimeterManager);
    }
}

internal sealed class LevelAdvancementController : IDependencyAware, IPlayerLevelAdvancementController
{
    /// <summary>
    /// uint.MaxValue and float.MaxValue mark "not loaded yet". Initialization completes only when
    /// level, level data and total RP are all known.
    /// </summary>
    Action<float> onLevelChangedAfterLoading = delegate { };
    Action<float> onplayerLevelProgressChanged = delegate { };
    List<LevelUpData> playerLevelData;
    uint currentLocalLevel = uint.MaxValue;
    uint currentRP;
    uint totalRPEarned = uint.MaxValue;
    float currentPlayerLevelProgress = float.MaxValue;

    void IDependencyAware.OnDependenciesInjected()
    {
        PlayerLevel.OnPlayerLevelChanged(HandlePlayerLevelChanged);
        LevelData.OnLevelDataLoaded(delegate(List<LevelUpData> data)
        {
            playerLevelData = data;
            _AttemptFinalInitialization();
        });
        TotalRpTracker.OnTotalRPEarnedLoaded(IncomingRpEarned);
        TotalRpTracker.OnTotalRPEarnedChanged(IncomingRpEarned);
    }

    [Inject]
    public IPlayerLevelData LevelData { private get; set; }

    [Inject]
    public IPlayerLevel PlayerLevel { private get; set; }

    [Inject]
    public ITotalRPEarned TotalRpTracker { private get; set; }

    /// <summary>
    /// If progress is already known, the callback fires once right away and is not stored.
    /// </summary>
    public void OnPlayerLevelProgressLoaded(Action<float> callback)
    {
        if (currentPlayerLevelProgress != float.MaxValue)
        {
            callback(currentPlayerLevelProgress);
        }
        else
        {
            onLevelChangedAfterLoading += callback;
        }
    }

    public void OnPlayerLevelProgressChanged(Action<float> callback)
    {
        onplayerLevelProgressChanged += callback;
    }

    public void RemovePlayerLevelProgressLoaded(Action<float> callback)
    {
        onLevelChangedAfterLoading -= callback;
    }

    public void RemovePlayerLevelProgressChanged(Action<float> callback)
    {
        onplayerLevelProgressChanged -= callback;
    }

    /// <summary>
    /// The subtraction uses uint wraparound, so a drop in XP still works. For example, currentRP
    /// 100 and server 90 give difference 4294967286; adding that to totalRPEarned lowers it by 10,
    /// and the int cast passes -10. On the first call currentRP is 0, so the full server value is
    /// added.
    /// </summary>
    public void UpdatePlayerXP(uint currentServerXP)
    {
        uint difference = currentServerXP - currentRP;
        totalRPEarned += difference;
        TotalRpTracker.ChangeTotalRPEarned((int)difference);
        _UpdateLocalLevel();
        onplayerLevelProgressChanged(_GetPlayerLevelProgress());
        currentRP = currentServerXP;
    }

    void HandlePlayerLevelChanged(uint value)
    {
        currentLocalLevel = value;
        _AttemptFinalInitialization();
    }

    void IncomingRpEarned(uint value)
    {
        totalRPEarned = value;
        _AttemptFinalInitialization();
    }

    void _AttemptFinalInitialization()
    {
        // Each loader calls this, and any later reload of the three inputs runs the final step
        // again and re-notifies listeners.
        if (currentLocalLevel != uint.MaxValue && playerLevelData != null && totalRPEarned != uint.MaxValue)
            _FinalxPInitialization();
    }

    void _FinalxPInitialization()
    {
        // Called for its side effect of setting currentPlayerLevelProgress.
        _GetPlayerLevelProgress();
        onLevelChangedAfterLoading(currentPlayerLevelProgress);
        onplayerLevelProgressChanged(currentPlayerLevelProgress);
    }

    void _UpdateLocalLevel()
    {
        // Walks down from the highest level to the first level whose minimum is at or below the
        // total. Entry 0 must have a minimum no greater than any possible total, otherwise the
        // index goes below zero and throws.
        int calculatedLevel = playerLevelData.Count - 1;
        while (totalRPEarned < playerLevelData[calculatedLevel].minimumPointsForCurrentLevel)
        {
            calculatedLevel--;
        }
        if (currentLocalLevel != calculatedLevel)
        {
            currentLocalLevel = (uint)calculatedLevel;
            PlayerLevel.SetPlayerLevelAfterLoad(currentLocalLevel);
            AnalyticsTracker.TrackCoinsSpent((int)currentLocalLevel);
        }
    }

    float _GetPlayerLevelProgress()
    {
        // For example, with levelStart 100, levelEnd 300 and a total of 150, progress is 50/200 =
        // 0.25. At the last level there is no next threshold, so progress is 1.
        if (currentLocalLevel < playerLevelData.Count - 1)
        {
            uint levelStart = playerLevelData[(int)currentLocalLevel].minimumPointsForCurrentLevel;
            uint levelEnd = playerLevelData[(int)currentLocalLevel + 1].minimumPointsForCurrentLevel;
            currentPlayerLevelProgress = Mathf.Clamp01((totalRPEarned - levelStart) / (float)(levelEnd - levelStart));
        }
        else
        {
            currentPlayerLevelProgress = 1f;
        }
        return currentPlayerLevelProgress;
    }
}
