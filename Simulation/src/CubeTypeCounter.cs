/*
 * Tracks a total count and a claimed amount for each cube type, and pairs that inventory with
 * several simulation-side helpers: a breadth-first builder that spreads a repair budget over
 * damaged connected nodes, a conditional key rebinder, a data provider factory, a first-movement
 * analytics hook, a pause menu screen with teleport handling, an options submitter, two listener
 * broadcasters, a weapon switch group and a pit-mode leaderboard presenter. CubeTypeCounter loads
 * its counts through a service request once the framework is initialized, then reports each change
 * to listeners as total minus claimed. Several classes receive their collaborators through
 * [Inject] properties, which must be set before any method that reads them runs. The listener
 * fields start as empty delegates, so they can be invoked without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Rewired;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
using Svelto.Tasks;

#region CubeTypeCounter
/// <summary>
/// Keeps two dictionaries with matching keys: _cooldowns holds the total per type id and
/// _initialAmounts the claimed part. AddCount, SetCubes and SetCooldownsDict each add a claimed
/// entry whenever they add a total. GetCount and Increment depend on that entry being present.
/// </summary>
internal sealed class CubeTypeCounter : CubeInventory, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Null until the first successful fetch. Each fetch replaces it with the fetched dictionary
    /// instead of merging into it.
    /// </summary>
    Dictionary<uint, uint> _cooldowns;
    /// <summary>
    /// Holds the callbacks that AddChangedListener queued while no counts were loaded.
    /// </summary>
    Action                 _onCooldownsFetched;

    /// <summary>
    /// Created as a copy of the counts by the initial fetch in OnFrameworkInitialized. Later
    /// fetches only add zero entries for keys it lacks.
    /// </summary>
    Dictionary<uint, uint> _initialAmounts;

    Action<ServiceBehaviour> _onFetchFailure;
    Action<CubeTypeID, uint> _onCooldownChanged;

    IServiceRequestFactory _serviceRequestFactory;

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory { private get { return _serviceRequestFactory; } set { _serviceRequestFactory = value; } }

    public CubeTypeCounter()
    {
        // The empty delegates let these fields be invoked before any listener is added.
        _onCooldownsFetched   = delegate {};
        _onCooldownChanged    = delegate {};
        _onFetchFailure       = OnFetchCooldownsFailure;
    }

    /// <summary>
    /// Synchronized takes a lock on the instance, so concurrent adds and removes cannot lose a
    /// delegate combination. Invoking the delegate is not covered by this lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCountChangedListener(Action<CubeTypeID, uint> listener)
    {
        _onCooldownChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCountChangedListener(Action<CubeTypeID, uint> listener)
    {
        _onCooldownChanged -= listener;
    }

    /// <summary>
    /// Runs the callback at once when counts are already loaded. Otherwise it queues the callback
    /// to run once, after the next successful fetch.
    /// </summary>
    public void AddChangedListener(Action func)
    {
        if (_cooldowns != null)
        {
            func();
        }
        else
        {
            _onCooldownsFetched += func;
        }
    }

    /// <summary>
    /// Each call sends a new request. On success the fetched dictionary replaces the counts, and
    /// then the optional callback and the queued listeners run. A failure shows the standard error
    /// window.
    /// </summary>
    public void Refresh(Action callback = null)
    {
        var request = ServiceRequestFactory.Create<GetCooldownsRequest>().
                                   SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>(val => OnGetCooldownsSuccess(callback, val),
                                                                            _onFetchFailure));
        request.Execute();
    }

    /// <summary>
    /// Returns total minus claimed. A total of 5 with 2 claimed gives 3. A total of 2 with 5
    /// claimed is logged remotely as an error and gives 0 instead of wrapping around in the
    /// unsigned subtraction. Unknown types give 0.
    /// </summary>
    public uint GetCount(CubeTypeID cubeType)
    {
        if (!HasCube(cubeType)) return 0;
        var current = _cooldowns[cubeType.ID];
        var claimed = _initialAmounts[cubeType.ID];

        if (current < claimed)
        {
            string errString = String.Format(ResourceStrings.Lookup(-700110643),
                                             ServiceLocator.GetInstance().GetUserName(), cubeType.ID.ToString(ResourceStrings.Lookup(-700110815)));
            RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700110807), errString, null, null);
            return 0u;
        }

        return current - claimed;
    }

    public uint GetDeficit(CubeTypeID cubeType)
    {
        if (!HasCube(cubeType)) return 0;
        var current = _cooldowns[cubeType.ID];
        var claimed = _initialAmounts[cubeType.ID];

        // Reports how many claimed parts exceed the owned count. It is zero whenever GetCount
        // is positive.
        return current < claimed ? claimed - current : 0;
    }

    /// <summary>
    /// Returns the claimed amount, or 0 for a type that is not tracked.
    /// </summary>
    public uint GetReserved(CubeTypeID cubeType)
    {
        return HasCube(cubeType) ? _initialAmounts[cubeType.ID] : 0;
    }

    /// <summary>
    /// AddCubes and RemoveCubes change only the claimed amount and leave the total alone, so adding
    /// cubes here lowers what GetCount reports.
    /// </summary>
    public void AddCubes(CubeTypeID cubeType, uint uses) { Increment(cubeType, (int) uses); }

    public void RemoveCubes(CubeTypeID cubeType, uint uses) { Increment(cubeType, -(int) uses); }

    /// <summary>
    /// ClaimOne raises the claimed amount by one through AddCubes. ReleaseOne lowers it by one and
    /// never takes it below 0.
    /// </summary>
    public void ClaimOne(CubeTypeID cubeType) { AddCubes(cubeType, 1); }

    public void ReleaseOne(CubeTypeID cubeType) { Increment(cubeType, -1); }

    /// <summary>
    /// Sets every claimed amount to 0 without notifying listeners, so afterwards each type's
    /// available count equals its total. The keys are copied first because assigning through the
    /// indexer while enumerating Keys can invalidate the enumerator.
    /// </summary>
    public void ResetCubes()
    {
        var keys = new List<uint>(_initialAmounts.Keys);

        foreach (var key in keys)
        {
            _initialAmounts[key] = 0;
        }
    }

    /// <summary>
    /// For a known type this adds to the total. For a new type it registers the total with nothing
    /// claimed. Either way it then reports the available count: a total of 4 with 1 claimed, plus
    /// 3, sends 6 to listeners.
    /// </summary>
    public void AddCount(CubeTypeID cubeType, uint totalUses)
    {
        if (_cooldowns.ContainsKey(cubeType.ID))
        {
            _cooldowns[cubeType.ID] += totalUses;
        }
        else
        {
            _cooldowns.Add(cubeType.ID, totalUses);
            _initialAmounts.Add(cubeType.ID, 0);
        }

        _onCooldownChanged(cubeType, GetCount(((CubeTypeID) cubeType.ID)));
    }

    /// <summary>
    /// Overwrites the total but keeps any existing claimed amount. Setting a total of 2 while 3 are
    /// claimed therefore makes GetCount log an error and report 0.
    /// </summary>
    public void SetCubes(CubeTypeID cubeType, uint totalUses)
    {
        _cooldowns[cubeType.ID] = totalUses;
        if (!_initialAmounts.ContainsKey(cubeType.ID))
        {
            _initialAmounts[cubeType.ID] = 0;
        }

        _onCooldownChanged(cubeType, GetCount(((CubeTypeID) cubeType.ID)));
    }

    public bool HasCube(CubeTypeID cubeType) { return _cooldowns.ContainsKey(cubeType.ID); }

    /// <summary>
    /// Capacity is the raw total and ignores claims.
    /// </summary>
    public uint GetCapacity(CubeTypeID cubeType) { return HasCube(cubeType) ? _cooldowns[cubeType.ID] : 0; }

    /// <summary>
    /// Sets the total to 0 but keeps the claimed amount, and notifies listeners through SetCubes.
    /// </summary>
    public void ClearCubes(CubeTypeID cubeType) { SetCubes(cubeType, 0); }

    /// <summary>
    /// Only removes a callback that is still queued. Callbacks that already ran were dropped after
    /// the fetch.
    /// </summary>
    public void RemoveChangedListener(Action func) { _onCooldownsFetched -= func; }

    private void Increment(CubeTypeID cubeType, int increment)
    {
        // Throws KeyNotFoundException if the type was never added through AddCount, SetCubes or a
        // fetch, since only those create the claimed entry.
        var current = (int) _initialAmounts[cubeType.ID];

        current += increment;

        // Clamping between 0 and the value itself acts as max(current, 0). Releasing one from 0
        // claimed gives -1, which is clamped to 0.
        _initialAmounts[cubeType.ID] = (uint) Mathf.Clamp(current, 0, current);
        _onCooldownChanged(cubeType, GetCount((CubeTypeID) cubeType.ID));
    }

    static void OnFetchCooldownsFailure(ServiceBehaviour failure)
    {
        ErrorWindow.ShowStandardErrorWindow(failure);
    }

    /// <summary>
    /// Order of steps: the counts are stored and change listeners notified first, then the caller's
    /// callback runs, then the queued listeners run.
    /// </summary>
    void OnGetCooldownsSuccess(Action responseCallback, Dictionary<uint, uint> cooldown)
    {
        SetCooldownsDict(cooldown);

        if (responseCallback != null)
            responseCallback();

        // Queued AddChangedListener callbacks run once and are then dropped, so a later reload does not
        // call them again.
        _onCooldownsFetched();
        _onCooldownsFetched = delegate {};
    }

    void SetCooldownsDict(Dictionary<uint, uint> cooldown)
    {
        // Assigning keeps a reference to the answer's dictionary, so later AddCount and SetCubes
        // calls change that same instance.
        _cooldowns = cooldown;

        foreach (var keyValue in cooldown)
        {
            if (!_initialAmounts.ContainsKey(keyValue.Key))
                _initialAmounts.Add(keyValue.Key, 0);
        }

        foreach (var keyValue in _cooldowns)
        {
            // Here listeners receive the raw total, not total minus claimed as they do on every
            // other path.
            _onCooldownChanged(new CubeTypeID(keyValue.Key), keyValue.Value);
        }
    }

    /// <summary>
    /// _initialAmounts is created only in this answer, and SetCooldownsDict reads it, so this fetch
    /// has to complete before any Refresh result is handled.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        var request = ServiceRequestFactory.Create<GetCooldownsRequest>()
                                .SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>((response) =>
                                {
                                    // The first fetch seeds the claimed amounts with the same
                                    // values as the counts, so available starts at 0 for every
                                    // type until ResetCubes or a release lowers them.
                                    // OnGetCooldownsSuccess then keeps these entries because the
                                    // keys already exist.
                                    _initialAmounts = new Dictionary<uint, uint>(response);

                                    OnGetCooldownsSuccess(null, response);
                                }, OnFetchCooldownsFailure));
        request.Execute();
    }
}
#endregion

#region TreeBatchBuilder
/// <summary>
/// Turns missing health into repair chunks by walking connected nodes breadth-first from the first
/// cube in the set, and stops once maxAmount has been spent. isLocked serves as the visited mark
/// during a call.
/// </summary>
internal sealed class TreeBatchBuilder
{
    Queue<BuildingNode>         _queue        = new Queue<BuildingNode>();
    /// <summary>
    /// Records every node locked during a call so that all of them can be unlocked at the end. The
    /// queue and this list are reused across calls and cleared at the start of each one.
    /// </summary>
    FasterList<BuildingNode>    _pushedNodes  = new FasterList<BuildingNode>();

    public void BuildBatches(int id, int maxAmount, List<ChunkInfo> batches, HashSet<Cube> cubes)
    {
        var first     = cubes.FirstOrDefault();
        var node      = first.GetNode();

        _queue.Clear();
        _pushedNodes.Clear();

        node.isLocked = true;

        _queue.Enqueue(node);
        _pushedNodes.Add(node);

        var currentAmount = 0;

        while (_queue.Count > 0 && currentAmount < maxAmount)
        {
            var lastNode = _queue.Dequeue();

            // A chunk's Level is the node's missing health, cut down to the budget that is left.
            // With maxAmount 100, a node missing 30 and then one missing 80 give chunks of 30 and
            // 70, and the loop ends.
            var remaining = lastNode.GetElement().maxHealth - lastNode.GetElement().health;
            remaining     = Mathf.Min(remaining, maxAmount - currentAmount);

            // A full-health node adds no chunk, but its children are still examined.
            if (remaining > 0)
            {
                currentAmount += remaining;

                ChunkInfo chunk;
                chunk          = new ChunkInfo();
                chunk.Level    = remaining;
                chunk.Position = lastNode.GetElement().gridPosition;
                chunk.Id       = id;
                batches.Add(chunk);
            }

            var children = lastNode.GetConnectedChildren();

            // Only children that are unlocked and damaged get queued, so the walk does not
            // continue through a full-health child. Locking a node when it is queued keeps it from
            // being queued twice.
            for (int index = children.Count - 1; index >= 0; --index)
            {
                var child = children[index];

                var childFull = child.GetElement().maxHealth == child.GetElement().health;

                if (!child.isLocked && !childFull)
                {
                    child.isLocked = true;

                    _queue.Enqueue(child);
                    _pushedNodes.Add(child);
                }
            }

            // When the connected region runs out, the next unlocked cube in the set starts a new
            // region, so damage in separate groups is also reached. The loop ends when no unlocked
            // cube remains or the budget is spent.
            if (_queue.Count > 0) continue;

            foreach (var cube in cubes)
            {
                if (cube.GetNode().isLocked) continue;

                node = cube.GetNode();

                node.isLocked = true;

                _queue.Enqueue(node);
                _pushedNodes.Add(node);

                break;
            }
        }

        // Clears isLocked on every node pushed, so no visited marks carry over to the next call.
        for (int index = _pushedNodes.Count - 1; index >= 0; --index)
        {
            var pushed = _pushedNodes[index];

            pushed.isLocked = false;
        }
    }
}
#endregion

#region Input
/// <summary>
/// Rebinds keys only when the first bitmap is 1 and the second, which the constructor stores in
/// _index, is 0.
/// </summary>
internal sealed class ControllerKeyMapper
{
    uint                 _moveInputBitmap;
    uint                 _index;
    InputMapPersistence  _inputMapPersistence;
    /// <summary>
    /// Pairs each element map with the controller map it belongs to. ReplaceElementMapWithKey
    /// receives both.
    /// </summary>
    Dictionary<ActionElementMap, ControllerMap> _elementMaps = new Dictionary<ActionElementMap, ControllerMap>();

    public ControllerKeyMapper(InputMapPersistence inputMapPersistence, uint moveInputBitmap, uint moveInputBitmap2)
    {
        _inputMapPersistence = inputMapPersistence;
        _moveInputBitmap     = moveInputBitmap;
        _index               = moveInputBitmap2;
    }

    /// <summary>
    /// Maps with action id 77 are bound to LeftControl and those with action id 35 to C. Maps with
    /// any other action id are left unchanged.
    /// </summary>
    public void MapKeysForController(int playerID, ControllerType controllerType)
    {
        if (_moveInputBitmap == 1 && _index == 0)
        {
            foreach (var map in _elementMaps)
            {
                switch (map.Key.actionId)
                {
                    case 77:
                        _inputMapPersistence.ReplaceElementMapWithKey(playerID, controllerType, map.Value, map.Key, KeyCode.LeftControl);
                        break;
                    case 35:
                        _inputMapPersistence.ReplaceElementMapWithKey(playerID, controllerType, map.Value, map.Key, KeyCode.C);
                        break;
                }
            }
        }
    }
}
#endregion

#region ProviderFactory
internal sealed class ProviderFactory : IFactory<IDataProvider>, IInjectableFactory
{
    IDataSource _provider;

    /// <summary>
    /// Each call builds a new DataProvider around the injected source, so Provider must be injected
    /// before the first call.
    /// </summary>
    IDataProvider IFactory<IDataProvider>.Create()
    {
        return new DataProvider(Provider);
    }

    [Inject]
    internal IDataSource Provider { private get { return _provider; } set { _provider = value; } }
}
#endregion

#region FirstInputDetector
sealed class FirstInputDetector : InputComponentBase, IInputComponent, IComponent
{
    /// <summary>
    /// The flag is static, so every instance shares it, and ClearState does not reset it. Tracking
    /// therefore fires once for as long as the field keeps its value.
    /// </summary>
    static bool _characterMovementAttempt;

    public void HandleCharacterInput(InputCharacterData data)
    {
        if (_characterMovementAttempt) return;

        // Any nonzero value on the vertical or horizontal axis counts as a movement attempt.
        if (data[CharacterInputAxis.VERTICAL] != 0 || data[CharacterInputAxis.HORIZONTAL] != 0)
        {
            AnalyticsTracker.TrackPeriodicSync();

            _characterMovementAttempt = true;
        }
    }

    public void ClearState() {}
}
#endregion

#region PauseMenuController3
/// <summary>
/// SetMenuWidget or SetWidget must be called before GetNavigationConfig or Hide, because both use
/// the widget without a null check. Only IsActive handles a missing widget.
/// </summary>
sealed class PauseMenuController3 : IGuiScreen, IPauseMenuController, IComponent
{
    StatusObservable   _teleportObservable;
    /// <summary>
    /// AddShownListener and RemoveShownListener manage this delegate, and GetNavigationConfig
    /// invokes it each time the menu is shown.
    /// </summary>
    Action             _onRespawn = delegate {};

    public PauseMenuController3(StatusObservable teleportObservable) { _teleportObservable = teleportObservable; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddShownListener(Action listener) { _onRespawn += listener; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveShownListener(Action listener) { _onRespawn -= listener; }

    CommandFactory2              _commandFactory;
    ITeleportCooldownController  _teleportCooldown;
    GuiScreenManager             _guiScreenController;
    TargetViewRegistry           _playerStateProvider;
    TargetRegistry2              _targetChecker;
    TargetRegistry               _playerIdProvider;

    [Inject]
    public CommandFactory2              CommandFactory       { private get { return _commandFactory; }      set { _commandFactory = value; } }
    [Inject]
    public ITeleportCooldownController  TeleportCooldown     { private get { return _teleportCooldown; }    set { _teleportCooldown = value; } }
    [Inject]
    public GuiScreenManager             GuiScreenController  { private get { return _guiScreenController; } set { _guiScreenController = value; } }
    [Inject]
    public TargetViewRegistry           PlayerStateProvider  { private get { return _playerStateProvider; } set { _playerStateProvider = value; } }
    [Inject]
    public TargetRegistry2              TargetChecker        { private get { return _targetChecker; }       set { _targetChecker = value; } }
    [Inject]
    public TargetRegistry               PlayerIdProvider     { private get { return _playerIdProvider; }    set { _playerIdProvider = value; } }

    PauseMenuWidgetSimulation _menuSimulation;

    public void SetMenuWidget(PauseMenuWidgetSimulation pauseMenuWidgetSimulation)  { _menuSimulation = pauseMenuWidgetSimulation; }

    #region IGuiScreen

    public GuiScreens GetScreenType() { return GuiScreens.PauseMenu; }

    public TopBarStyle GetTopBarStyle() { return TopBarStyle.OffScreen; }

    public ShortCutMode GetShortCutMode() { return ShortCutMode.OnlyEsc; }

    public bool IsBackgroundEnabled() { return true; }

    public bool IsModal() { return false; }

    public void EnableBackground(bool enable) {}

    /// <summary>
    /// Picks the menu variant: ClassicMode when the local player id is registered as a Player
    /// target, Spectator otherwise. The returned ScreenResult is always the default value.
    /// </summary>
    public ScreenResult GetNavigationConfig()
    {
        if (TargetChecker.ContainsTarget(TargetType.Player, PlayerIdProvider.GetPlayerId()))
        {
            _menuSimulation.Show(PauseMenuWidgetSimulation.MenuType.ClassicMode);
        }
        else
        {
            _menuSimulation.Show(PauseMenuWidgetSimulation.MenuType.Spectator);
        }

        _onRespawn();

        return default(ScreenResult);
    }

    public bool Hide()
    {
        _menuSimulation.Hide();
        return true;
    }

    public bool IsActive()
    {
        if (_menuSimulation == null) return false;

        return _menuSimulation.IsActive();
    }

    /// <summary>
    /// The as-cast yields null for a widget of any other type, which leaves the controller with no
    /// widget.
    /// </summary>
    public void SetWidget(IPauseMenuWidget pauseWidget) { SetMenuWidget(pauseWidget as PauseMenuWidgetSimulation); }
    #endregion 

    /// <summary>
    /// Buttons other than Confirm, Cancel and Teleport are ignored.
    /// </summary>
    public void Clicked(ButtonType buttonType)
    {
        if (buttonType == ButtonType.Confirm)
        {
            CloseMenuButtonClicked();
        }
        else if (buttonType == ButtonType.Cancel)
        {
            ReturnGameClicked();
        }
        else if (buttonType == ButtonType.Teleport)
        {
            TeleportButtonClicked();
        }
    }

    void ReturnGameClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        GuiScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
    }

    /// <summary>
    /// The attempt is started before the cooldown is checked, and the screen closes whether or not
    /// teleporting is allowed. The observable dispatch and the garage load happen only when it is
    /// allowed.
    /// </summary>
    void TeleportButtonClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));

        TeleportCooldown.TeleportAttemptStarted();

        if (TeleportCooldown.TeleportIsAllowed())
        {
            _teleportObservable.Dispatch();

            var command = CommandFactory.Build<LoadGarageCommand>();
            command.Execute();
        }
        GuiScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
        // A coroutine ends the attempt 2.5 seconds later, whether or not the teleport happened.
        TaskRunner.Instance.Run(CompleteTeleportMetrics(), true);
    }

    IEnumerator CompleteTeleportMetrics()
    {
        yield return new WaitForSeconds(2.5f);
        TeleportCooldown.TeleportAttemptEnded();
    }

    void CloseMenuButtonClicked()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The injected true is passed to ConfirmCommand before it executes, and then the screen
        // closes.
        CommandFactory.Build<ConfirmCommand>().Inject(true).Execute();
        GuiScreenController.SetScreenState(GuiScreens.None, GuiInputType.Toggle);
    }
}
#endregion

#region StateFlags
#endregion

#region OptionsSubmitter
sealed class OptionsSubmitter
{
    IServiceRequestFactory _requestFactory;

    [Inject]
    public IServiceRequestFactory RequestFactory { private get { return _requestFactory; } set { _requestFactory = value; } }

    /// <summary>
    /// The three flags travel in one OptionsData. The success result is discarded by DoNothing, and
    /// a failure shows the standard error window.
    /// </summary>
    public void SubmitOptions(bool wasUpdated, bool successfully, bool isLocal)
    {
        var request = RequestFactory
                      .Create<IUpgradeMarker, OptionsData>(new OptionsData(wasUpdated, successfully, isLocal));

        request.SetAnswer(new ServiceAnswer<bool>(DoNothing, (failure) => { ErrorWindow.ShowStandardErrorWindow(failure); }));
        request.Execute();
    }

    void DoNothing(bool shouldPrewarm) {}
}
#endregion

#region GameObjectBroadcaster
/// <summary>
/// Listeners run synchronously in the order they were added. Starting from an empty delegate keeps
/// _onObject non-null after listeners are removed.
/// </summary>
sealed class GameObjectBroadcaster
{
    Action<GameObject> _onObject = delegate {};

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddObjectListener(Action<GameObject> listener) { _onObject += listener; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveObjectListener(Action<GameObject> listener) { _onObject -= listener; }

    public void NotifyObject(GameObject gameObject)
    {
        _onObject(gameObject);
    }
}
#endregion

#region PingBroadcaster
/// <summary>
/// Follows the same pattern for pings and passes the object, ping type and value through unchanged.
/// </summary>
sealed class PingBroadcaster
{
    Action<GameObject, Simulation.PingType, int> _onPing = delegate {};

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPingListener(Action<GameObject, Simulation.PingType, int> listener) { _onPing += listener; }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePingListener(Action<GameObject, Simulation.PingType, int> listener) { _onPing -= listener; }

    public void NotifyPing(GameObject gameObject, Simulation.PingType pingType, int ping)
    {
        _onPing(gameObject, pingType, ping);
    }
}
#endregion

#region WeaponManagement
internal sealed class WeaponSwitchGroup
{
    public bool                 IsEquipped;
    public string               Label;
    public int                  Slot;
    public int                  Index;

    public WeaponSubCategory    SubCategory;
    public CrosshairType        Crosshair;

    /// <summary>
    /// Remembers the last SetActive value, so a node added while the group is selected is switched
    /// on at once. A node added while the group is unselected keeps whatever active state it
    /// already had.
    /// </summary>
    bool _selected;

    public FasterList<Simulation.WeaponSwitchNode> switchNodes = new FasterList<Simulation.WeaponSwitchNode>();

    public WeaponSwitchGroup(int nextId,
                             WeaponSubCategory weaponSubCategory,
                             CrosshairType crosshairType)
    {
        Index        = nextId;
        SubCategory  = weaponSubCategory;
        Crosshair    = crosshairType;
    }

    /// <summary>
    /// This constructor leaves Index at 0 and Crosshair at its default value.
    /// </summary>
    public WeaponSwitchGroup(WeaponSubCategory weaponSubCategory)
    {
        SubCategory  = weaponSubCategory;
    }

    public void AddNode(Simulation.WeaponSwitchNode switchNode)
    {
        switchNodes.Add(switchNode);

        if (_selected)
        {
            switchNode.weaponActiveComponent.active = true;
        }
    }

    public void SetActive(bool selected)
    {
        _selected = selected;

        for (var i = switchNodes.Count - 1; i >= 0; --i)
        {
            var switchNode                          = switchNodes[i];
            switchNode.weaponActiveComponent.active = selected;
        }
    }
}
#endregion

#region LeaderboardPresenter
sealed partial class LeaderboardPresenter
{
    Simulation.Pit.PitModeHudView  _pitModeHudView;

    /// <summary>
    /// Created lazily on the first score update and keyed by player id. RoomEntry is a value type,
    /// since CreatePlayerInfoWithBaseStyle fills an unassigned local of it, so each update reads a
    /// copy, changes it and writes it back. Major holds eliminations. Minor holds the streak after
    /// OnScoreChanged but the capture score after SetScores.
    /// </summary>
    Dictionary<int, RoomEntry> _playerInfos;

    KeyedRegistry       _playerProvider;
    NameIdRegistry      _nameFormatter;
    TargetHierarchyMap  _hudEvents;
    TargetRegistry      _playerIdSource;
    CommandFactory2     _commandBuilder;
    HudNotifier         _notifier;

    /// <summary>
    /// int.MinValue means no score event has been handled yet. CheckLeadChange uses it to skip lead
    /// announcements on the first event.
    /// </summary>
    int previousPlayerInFirstPlace = int.MinValue;

    [Inject]
    internal KeyedRegistry      PlayerProvider { private get { return _playerProvider; } set { _playerProvider = value; } }
    [Inject]
    internal NameIdRegistry     NameFormatter  { private get { return _nameFormatter; }  set { _nameFormatter = value; } }
    [Inject]
    internal TargetHierarchyMap HudEvents      { private get { return _hudEvents; }      set { _hudEvents = value; } }
    [Inject]
    internal TargetRegistry     PlayerIdSource { private get { return _playerIdSource; } set { _playerIdSource = value; } }
    [Inject]
    internal CommandFactory2    CommandBuilder { private get { return _commandBuilder; } set { _commandBuilder = value; } }
    [Inject]
    internal HudNotifier        Notifier       { private get { return _notifier; }       set { _notifier = value; } }

    public void SetHudView(Simulation.Pit.PitModeHudView pitModeHudView)
    {
        _pitModeHudView = pitModeHudView;
    }

    /// <summary>
    /// Clears the view whatever argument is passed.
    /// </summary>
    public void ClearHudView(Simulation.Pit.PitModeHudView pitModeHudView)
    {
        _pitModeHudView = null;
    }

    /// <summary>
    /// The order of calls matters. The lead check compares against the leader from the previous
    /// event, and ProcessScoreChange reads the victim's streak before
    /// UpdatePlayerInfoWithScoresAndStreaks zeroes it. previousPlayerInFirstPlace is updated last.
    /// </summary>
    public void OnScoreChanged(int playerId, uint eliminations, uint elimStreak, int victimId, int firstPlayerId)
    {
        int localPlayerId = PlayerIdSource.GetPlayerId();

        CheckLeadChange(localPlayerId, playerId, victimId, firstPlayerId);

        if (localPlayerId == playerId)
        {
            // The local player gets streak feedback for streaks 2 to 5 through CheckStreaks. Other
            // players get text only at a streak of exactly 5.
            CheckStreaks(elimStreak);
        }
        else if (elimStreak == 5u)
        {
            _pitModeHudView.ShowStreakTextAnim(elimStreak, false, NameFormatter.GetName(playerId));
        }

        if (_playerInfos == null)
        {
            CreatePlayerInfoDictionary();
        }

        ProcessScoreChange(playerId, victimId, firstPlayerId, elimStreak);

        UpdatePlayerInfoWithScoresAndStreaks(localPlayerId, playerId, victimId, eliminations, elimStreak);

        DisplayLeaderBoard(firstPlayerId, localPlayerId);

        previousPlayerInFirstPlace = firstPlayerId;
    }

    void DisplayLeaderBoard(int firstPlayerId, int localPlayerId)
    {
        var sortedPlayerIdList = GetSortedPlayerIdList(firstPlayerId);
        var myPlace = sortedPlayerIdList.IndexOf(localPlayerId);

        _pitModeHudView.DisplayLeader(_playerInfos[sortedPlayerIdList[0]], myPlace == 0);

        // Slot 1 is shown only if the second player has at least one point in Major. Slot 2 is
        // shown only if slot 1 was shown and the third player also has a point.
        if (sortedPlayerIdList.Count > 1)
        {
            if (_playerInfos[sortedPlayerIdList[1]].Major > 0)
            {
                _pitModeHudView.DisplaySideLeaderboardSlot1(_playerInfos[sortedPlayerIdList[1]], myPlace == 1);

                if (sortedPlayerIdList.Count > 2)
                {
                    if (_playerInfos[sortedPlayerIdList[2]].Major > 0)
                    {
                        _pitModeHudView.DisplaySideLeaderboardSlot2(_playerInfos[sortedPlayerIdList[2]], myPlace == 2);
                    }
                }
            }
        }

        // The place shown is the index plus one, so the first entry shows place 1.
        _pitModeHudView.DisplayOwnStats(myPlace == 0, myPlace + 1, _playerInfos[localPlayerId]);
    }

    /// <summary>
    /// A negative leader id returns without any change. captureScores needs an entry for every key
    /// in eliminationScores, otherwise its indexer throws KeyNotFoundException.
    /// </summary>
    internal void SetScores(Dictionary<int, uint> eliminationScores,
                            Dictionary<int, uint> captureScores,
                            int firstPlaceId)
    {
        if (firstPlaceId < 0)
        {
            return;
        }

        if (_playerInfos == null)
        {
            CreatePlayerInfoDictionary();
        }

        var localPlayerId = PlayerIdSource.GetPlayerId();

        CheckIfPlayerIdIsInPlayerInfos(firstPlaceId);

        foreach (var playerScore in eliminationScores)
        {
            CheckIfPlayerIdIsInPlayerInfos(playerScore.Key);

            var playerInfo = _playerInfos[playerScore.Key];
            playerInfo.Major = playerScore.Value;
            playerInfo.Minor = captureScores[playerScore.Key];

            _playerInfos[playerScore.Key] = playerInfo;
        }

        DisplayLeaderBoard(firstPlaceId, localPlayerId);
    }

    void ProcessScoreChange(int playerId, int victimId, int firstPlayerId, uint elimStreak)
    {
        CheckIfPlayerIdIsInPlayerInfos(playerId);
        CheckIfPlayerIdIsInPlayerInfos(victimId);
        CheckIfPlayerIdIsInPlayerInfos(firstPlayerId);

        // This also holds on the first event, because previousPlayerInFirstPlace is still
        // int.MinValue then, so SelectSlotCommand runs for that event.
        if (firstPlayerId != previousPlayerInFirstPlace)
        {
            CommandBuilder.Build<SelectSlotCommand>().Inject(firstPlayerId).Execute();
        }
        // The victim's Minor still holds the streak from before this elimination, so breaking a
        // streak of 2 or more runs StreakBrokenCommand.
        if (_playerInfos[victimId].Minor > 1u)
        {
            CommandBuilder.Build<StreakBrokenCommand>().Inject(victimId).Execute();
        }
        // The player id and the streak are passed boxed in an object array.
        CommandBuilder.Build<SetItemCountCommand>().Inject(new object[] { playerId, elimStreak }).Execute();
    }

    /// <summary>
    /// Checks three exclusive cases in order: the local player eliminated the previous leader, the
    /// local player was eliminated by the current leader, or the leader changed for another reason,
    /// which announces whether the local player now leads. Each case posts a sound event and adds a
    /// message. The first and third also show a HUD notification.
    /// </summary>
    void CheckLeadChange(int localPlayerId, int playerId, int victimId, int playerInFirstPlace)
    {
        if (previousPlayerInFirstPlace == int.MinValue) return;

        if (playerId == localPlayerId && victimId == previousPlayerInFirstPlace)
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700154583), Fabric.EventAction.PlaySound);

            _pitModeHudView.ShowNotification(ResourceStrings.Lookup(-700154609), 0u, false);
            Notifier.AddMessage(ResourceStrings.Lookup(-700154528));
        }
        else if (victimId == localPlayerId && playerId == playerInFirstPlace)
        {
            Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700154555), Fabric.EventAction.PlaySound);

            Notifier.AddMessage(ResourceStrings.Lookup(-700154181));
        }
        else if (previousPlayerInFirstPlace != playerInFirstPlace)
        {
            var localPlayerLeads = localPlayerId == playerInFirstPlace;

            Fabric.EventManager.Instance.PostEvent(localPlayerLeads ? ResourceStrings.Lookup(-700154212)
                                                                    : ResourceStrings.Lookup(-700154232),
                                                   Fabric.EventAction.PlaySound);

            _pitModeHudView.ShowNotification(localPlayerLeads ? ResourceStrings.Lookup(-700154140)
                                                               : NameFormatter.GetName(playerId) + ResourceStrings.Lookup(-700154174),
                                              0u, localPlayerLeads);

            Notifier.AddMessage(localPlayerLeads ? ResourceStrings.Lookup(-700154311)
                                                 : ResourceStrings.Lookup(-700154352));
        }
    }

    void CheckStreaks(uint elimStreak)
    {
        // Streaks outside 2 to 5 produce no feedback.
        switch (elimStreak)
        {
            case 2u:
                _pitModeHudView.ShowStreakAnim(elimStreak);

                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700154357), Fabric.EventAction.PlaySound);

                Notifier.AddMessage(ResourceStrings.Lookup(-700154247));
                break;
            case 3u:
                _pitModeHudView.ShowStreakAnim(elimStreak);

                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700154286), Fabric.EventAction.PlaySound);

                Notifier.AddMessage(ResourceStrings.Lookup(-700154289));
                break;
            case 4u:
                _pitModeHudView.ShowStreakAnim(elimStreak);

                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700153945), Fabric.EventAction.PlaySound);

                Notifier.AddMessage(ResourceStrings.Lookup(-700153967));
                break;
            case 5u:
                _pitModeHudView.ShowStreakAnim(elimStreak);

                Fabric.EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700153866), Fabric.EventAction.PlaySound);

                Notifier.AddMessage(ResourceStrings.Lookup(-700153886));
                break;
        }
    }

    /// <summary>
    /// If playerId equals victimId, the victim entry is written last, so the streak ends at 0.
    /// </summary>
    void UpdatePlayerInfoWithScoresAndStreaks(int localPlayerId,
                                              int playerId,
                                              int victimId,
                                              uint elimination,
                                              uint eliminationStreak)
    {
        CheckIfPlayerIdIsInPlayerInfos(playerId);
        CheckIfPlayerIdIsInPlayerInfos(victimId);
        var playerInfo = _playerInfos[playerId];
        var victimInfo = _playerInfos[victimId];

        playerInfo.Major = elimination;
        playerInfo.Minor = eliminationStreak;

        // StreakLost runs only when the local player was the victim and had a streak above 0.
        if (localPlayerId == victimId && victimInfo.Minor > 0)
        {
            _pitModeHudView.StreakLost();
        }

        victimInfo.Minor = 0u;

        _playerInfos[playerId] = playerInfo;
        _playerInfos[victimId] = victimInfo;
    }

    RoomEntry CreatePlayerInfoWithBaseStyle(int playerId)
    {
        RoomEntry playerInfo;
        playerInfo.Label = NameFormatter.GetName(playerId);
        playerInfo.Major = playerInfo.Minor = 0u;

        return playerInfo;
    }

    /// <summary>
    /// Adds an entry with the player's name and zero scores when the id is missing. Calling this
    /// before reading the dictionary keeps the indexers from throwing.
    /// </summary>
    void CheckIfPlayerIdIsInPlayerInfos(int playerId)
    {
        if(!_playerInfos.ContainsKey(playerId))
        {
            var playerInfo = CreatePlayerInfoWithBaseStyle(playerId);
            _playerInfos[playerId] = playerInfo;
        }
    }

    /// <summary>
    /// Starts the list with firstEntityId, then inserts each other key before the first entry with
    /// a smaller Major, or appends it if there is none. Ties keep earlier entries ahead, so
    /// dictionary key order settles them. With A first at 5, B at 2 and C at 4: [A], then [A, B],
    /// then C goes before B, giving [A, C, B].
    /// </summary>
    List<int> GetSortedPlayerIdList(int firstEntityId)
    {
        var sortedPlayerIdList = new List<int>();

        sortedPlayerIdList.Add(firstEntityId);
        foreach (var key in _playerInfos.Keys)
        {
            if (firstEntityId == key)  continue;

            var alreadyDone = false;

            for (int j = 0; j < sortedPlayerIdList.Count; ++j)
            {
                var currPos = sortedPlayerIdList[j];

                if (_playerInfos[currPos].Major >= _playerInfos[key].Major) continue;

                alreadyDone = true;
                sortedPlayerIdList.Insert(j, key);
                break;
            }

            if (!alreadyDone)
            {
                sortedPlayerIdList.Add(key);
            }
        }

        return sortedPlayerIdList;
    }
}
#endregion
