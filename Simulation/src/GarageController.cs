/*
 * Keeps the player's garage slots in step with the server and the garage screen. Slot records
 * arrive from a GarageGetRequest into _garageDependencies, keyed by slot number, and most getters
 * read the record of the current slot, so that slot must be a key or the dictionary indexer
 * throws. Startup runs from the cube store's changed event: a loading screen is pushed, garage
 * data and the slot limit are requested, and actions queued with RunWhenReady run once both have
 * arrived and a view is set. An open-request counter shows the loading screen and blocks input
 * while requests are pending, and each push must be matched by a pop or a hide.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;
#endregion

sealed class GarageController : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
   /// <summary>
   /// Each event starts with an empty delegate, so raising it with no listeners attached does not
   /// throw; the paired methods below add and remove listeners while holding this instance's lock,
   /// as MethodImplOptions.Synchronized does for instance methods.
   /// </summary>
   event System.Action<string>   _onGarageNameUpdate      = delegate { };
   event System.Action<uint>     _onGarageSelected        = delegate { };
   event System.Action           _onGarageSaved           = delegate { };
   event System.Action           _onGarageOpening         = delegate { };
   event System.Action           _onGarageLoaded          = delegate { };
   event System.Action           _onWillPopulateAll       = delegate { };
   event System.Action           _onDidPopulateAll        = delegate { };
   event System.Action           _onSlotOperationStarting = delegate { };
   event System.Action<uint>     _onSlotSelected          = delegate { };
   event System.Action<GarageSlotDependency> _onGarageSlotUpdated = delegate { };

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddNameChangedListener(System.Action<string> a) { _onGarageNameUpdate += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveNameChangedListener(System.Action<string> a) { _onGarageNameUpdate -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotChangedListener(System.Action<uint> a) { _onGarageSelected += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotChangedListener(System.Action<uint> a) { _onGarageSelected -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSavedListener(System.Action a) { _onGarageSaved += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSavedListener(System.Action a) { _onGarageSaved -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddOpeningListener(System.Action a) { _onGarageOpening += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveOpeningListener(System.Action a) { _onGarageOpening -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddLoadedListener(System.Action a) { _onGarageLoaded += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveLoadedListener(System.Action a) { _onGarageLoaded -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotsRefreshingListener(System.Action a) { _onWillPopulateAll += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotsRefreshingListener(System.Action a) { _onWillPopulateAll -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotsRefreshedListener(System.Action a) { _onDidPopulateAll += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotsRefreshedListener(System.Action a) { _onDidPopulateAll -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotOperationStartingListener(System.Action a) { _onSlotOperationStarting += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotOperationStartingListener(System.Action a) { _onSlotOperationStarting -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotSelectedListener(System.Action<uint> a) { _onSlotSelected += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotSelectedListener(System.Action<uint> a) { _onSlotSelected -= a; }

   [MethodImpl(MethodImplOptions.Synchronized)] public void AddSlotUpdatedListener(System.Action<GarageSlotDependency> a) { _onGarageSlotUpdated += a; }
   [MethodImpl(MethodImplOptions.Synchronized)] public void RemoveSlotUpdatedListener(System.Action<GarageSlotDependency> a) { _onGarageSlotUpdated -= a; }

   /// <summary>
   /// Removes the handlers added on initialization from the selection bus, ranking source, screen
   /// manager and robot catalog, then destroys the loading screen if one was ever built and clears
   /// the reference so ShowLoadingScreen would build a new one.
   /// </summary>
   void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
   {
      // Event registrations
      SlotEventBus.RemoveSelectionListener(TierSelectedHandler);
      RankingSource.RemoveProgressListener(RobotRankChangedHandler);
      GuiService.RemoveBlockedListener(ScreenBlockedHandler);
      RobotCatalog.RemoveRobotSavedListener(RobotSavedHandler);

      // Destroying the loading screen object
      if (_loadingScreenGameObject != null)
      {
         GameObject.Destroy(_loadingScreenGameObject);
         _loadingScreenGameObject = null;
      }
   }

   /// <summary>
   /// Registers the handlers that drive this controller, so the injected services must already be
   /// set; the cube store's changed event is what starts loading, through CubeStoreReadyHandler.
   /// </summary>
   void IWaitForFrameworkInitialization.OnFrameworkInitialized()
   {
      // Event registrations
      SlotEventBus.AddSelectionListener(TierSelectedHandler);
      RankingSource.AddProgressListener(RobotRankChangedHandler);
      CubeStore.AddChangedListener(CubeStoreReadyHandler);
      RobotCatalog.AddRobotSavedListener(RobotSavedHandler);
      GuiService.AddBlockedListener(ScreenBlockedHandler);
   }

   /// <summary>
   /// Injected services: the setters are public for the injector while reads stay private to this
   /// class.
   /// </summary>
   [Inject] public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get; set; }
   [Inject] public IWorldGrid CubeSource { private get; set; }
   [Inject] public ServerRequestService GarageBackend { private get; set; }
   [Inject] public ISelectionSource SlotEventBus { private get; set; }
   [Inject] public CubeInventory CubeStore { private get; set; }
   [Inject] public IGameObjectFactory GameObjectFactory { private get; set; }
   [Inject] public GuiScreenManager GuiService { private get; set; }
   [Inject] public IContainer IocContainer { private get; set; }
   [Inject] public ICubeWorldInteractions ProgressService { private get; set; }
   [Inject] public DriveOptions InputHandler { private get; set; }
   [Inject] public CubeCatalog CubeTypeLookup { private get; set; }
   [Inject] public ICubeStatsTracker RankingSource { private get; set; }
   [Inject] public ControllerBase TutorialState { private get; set; }
   [Inject] public FrameTicker AssetLibrary { private get; set; }
   [Inject] public RobotValidationController RobotCatalog { private get; set; }
   [Inject]internal CommandFactory2 SceneBuilder { private get; set; }
   [Inject]internal ITierData TierData { private get; set; }

   /// <summary>
   /// The view is one of the three conditions in CanOpen, but setting it does not run queued ready
   /// actions; they wait for the next RunWhenReady call or slot-limit answer.
   /// </summary>
   public void SetGarageView(GarageView view)
   {
      _garageView = view;
   }

   GarageView GetGarageView()
   {
      return _garageView;
   }

   /// <summary>
   /// Every show, hide, name update and prop query goes through this activator, so it must be set
   /// before the garage is shown or a name is applied.
   /// </summary>
   public void SetPropActivator(MothershipPropActivator prop)
   {
      _mothershipPropActivator = prop;
   }

   MothershipPropActivator GetPropActivator()
   {
      return _mothershipPropActivator;
   }

   public void SetCameraPosition(Vector3 pos)
   {
      _cameraPosition = pos;
   }

   public void SetCameraTarget(Vector3 target)
   {
      _cameraTarget = target;
   }

   /// <summary>
   /// These accessors read or write the current slot's record, so they throw KeyNotFoundException
   /// when the current slot has no entry, for example before the first garage load has answered.
   /// </summary>
   public bool GetCanBeRewarded() { return _garageDependencies[(int)GetCurrentSlot()].canBeRewarded; }
   public void SetCanBeRewarded(bool canBeRewarded) { _garageDependencies[(int)GetCurrentSlot()].canBeRewarded = canBeRewarded; }

   public bool GetCanBeRated() { return _garageDependencies[(int)GetCurrentSlot()].canBeRated; }
   public void SetCanBeRated(bool canBeRated) { _garageDependencies[(int)GetCurrentSlot()].canBeRated = canBeRated; }

   public uint GetCrfId() { return _garageDependencies[(int)GetCurrentSlot()].crfId; }

   public FasterList<MovementCategory> GetMovementCategories() { return _garageDependencies[(int)GetCurrentSlot()].movementCategories; }

   public float GetRobotRanking() { return _garageDependencies[(int)GetCurrentSlot()].robotRanking; }

   public string GetSlotName() { return GetCurrentName(); }

   public UniqueSlotIdentifier GetUniqueSlotId() { return _garageDependencies[(int)GetCurrentSlot()].uniqueSlotId; }

   public int GetSlotCount() { return _garageDependencies.Count; }

   /// <summary>
   /// Reports 0 until the slot limit answer has arrived.
   /// </summary>
   public uint GetServerSlotLimit()                { return _hasServerSlotLimit ? _serverSlotLimit : 0; }
   /// <summary>
   /// Three slot numbers are tracked: the one shown when the garage last opened, the one whose
   /// record is current, and the last one selected, which SelectSlot compares against to skip
   /// repeats.
   /// </summary>
   public uint GetLastShownSlot()                  { return _lastShownSlot; }
   void SetLastShownSlot(uint slot)                { _lastShownSlot = slot; }
   public uint GetCurrentSlot()                    { return _currentGarageSlot; }
   void SetCurrentSlot(uint slot)                  { _currentGarageSlot = slot; }
   public uint GetLastSelectedSlot()               { return _lastSelectedSlot; }
   void SetLastSelectedSlot(uint slot)             { _lastSelectedSlot = slot; }

   public void SetKeyboardInputDisabled(bool disabled) { _keyboardInputDisabled = disabled; }
   bool IsKeyboardInputDisabled()                  { return _keyboardInputDisabled; }

   #region Is active

   /// <summary>
   /// CanOpen needs garage data loaded, the slot limit received and a view set; it ignores pending
   /// requests, which TryShowGarage checks separately.
   /// </summary>
   public bool HasOpenRequests()                   { return _openRequestCount != 0; }
   public bool CanOpen()                           { return _garageDataLoaded && _hasServerSlotLimit && GetGarageView() != null; }
   public bool IsBusy()                            { return _isBusy; }
   public bool IsAvailable()                       { return _isAvailable; }
   public bool IsPreviewing()                      { return _isPreviewing; }
   public void SetPreviewing(bool previewing)      { _isPreviewing = previewing; }
   #endregion

   #region Show/hide

   /// <summary>
   /// Only the first push of a run shows the loading screen and locks input; later pushes only
   /// raise the count. Example: two pushes give a count of 2, the first pop leaves 1 with the
   /// screen still up, and the second pop hides it.
   /// </summary>
   public void PushOpenRequest()
   {
      _openRequestCount++;
      if (_openRequestCount == 1)
      {
         ShowLoadingScreen();
         UpdateShortcutMode();
      }
   }

   /// <summary>
   /// Pops at zero are ignored, which matters because HideLoadingScreen zeroes the count directly.
   /// When the count reaches zero, the garage screen is shown again if it was blocked in the
   /// meantime.
   /// </summary>
   public void PopOpenRequest()
   {
      if (_openRequestCount == 0)
      {
         return;
      }
      _openRequestCount--;
      if (_openRequestCount == 0)
      {
         HideLoadingScreen();
         UpdateShortcutMode();
         if (_lastScreenWasGarage)
         {
            GuiService.SetScreenState(GuiScreens.Garage, GuiInputType.Show);
            _lastScreenWasGarage = false;
         }
      }
   }

   /// <summary>
   /// Queued actions run all at once in the order they were added, and the queue is then replaced
   /// with an empty delegate so each runs once. If the garage is not ready, the listener waits for
   /// a later RunWhenReady call or the slot-limit answer.
   /// </summary>
   public void RunWhenReady(Action listener)
   {
      _onReady += listener;
      if (CanOpen())
      {
         _onReady();
         _onReady = delegate { };
      }
   }

   /// <summary>
   /// Unlike AddNameChangedListener, this also calls the new callback at once with the current name
   /// when garage data is already loaded.
   /// </summary>
   public void SubscribeNameChanged(System.Action<string> callback)
   {
      _onGarageNameUpdate += callback;
      if (_garageDataLoaded)
      {
         callback(GetCurrentName());
      }
   }

   public void UnsubscribeNameChanged(System.Action<string> callback) { _onGarageNameUpdate -= callback; }

   public void ResetCrfId() { _garageDependencies[(int)GetCurrentSlot()].crfId = 0; }

   /// <summary>
   /// Refuses while not ready or while a load is pending. It records the current slot as the shown
   /// one so TryHideGarage can revert to it, and a pending preview is synced to the server first,
   /// which pushes an open request of its own.
   /// </summary>
   public ScreenResult TryShowGarage()
   {
      if (CanOpen() && !HasOpenRequests())
      {
         SetLastShownSlot(GetCurrentSlot());
         GetGarageView().Show();
         SetGarageActive(true);

         if (IsPreviewing())
         {
            SyncSlotToServer();
            SetPreviewing(false);
         }

         UpdateCurrentSlotData();
         _onGarageSelected(GetLastShownSlot());
         AnalyticsTracker.TrackShareOpen();
         return ScreenResult.OpenScreen;
      }

      return ScreenResult.NotShown;
   }

   /// <summary>
   /// Hiding puts back the slot that was shown if another was selected meanwhile. Example: shown
   /// with slot 2, the user selects 4, and hiding sets current and last selected back to 2; unless
   /// a tutorial transition is under way, listeners hear 2, the world cubes are cleared, a sync
   /// request for slot 2 is sent and its name is reapplied.
   /// </summary>
   public bool TryHideGarage()
   {
      if (IsGarageActive() && !HasOpenRequests() && !_asynchronousCallbackComplete)
      {
         bool slotChanged = false;
         if (GetLastShownSlot() != GetCurrentSlot())
         {
            SetCurrentSlot(GetLastShownSlot());
            SetLastSelectedSlot(GetLastShownSlot());
            slotChanged = true;
         }

         GetGarageView().Hide();

         SetGarageActive(false);

         if (slotChanged && !TutorialState.IsTransitioning())
         {
            _onGarageSelected(GetLastShownSlot());
            ProgressService.ClearCubes();
            SyncSlotToServer();
            ApplyCurrentName();
         }

         return true;
      }
      return false;
   }

   public void SetGarageActive(bool state)
   {
      if (state)
      {
         GetPropActivator().ActivateGarage();
      }
      else
      {
         GetPropActivator().DeactivateGarage();
      }
   }

   #endregion
   #region Network Garage Functions

   public void OpenGarageForCurrentSlot()
   {
      SelectCurrentSlotOnServer();
   }

   /// <summary>
   /// Clearing the loaded flag first keeps CanOpen false while the request is in flight.
   /// </summary>
   public void LoadGarageData()
   {
      _garageDataLoaded = false;
      GarageGetRequest fire = ServiceRequestFactory.Create<GarageGetRequest>();
      fire.SetAnswer(new ServiceAnswer<GarageSlotSet>( garage =>
                                                          {
                                                             // The set's GarageVersion becomes the current and
                                                             // last-selected slot. The dictionary is rebuilt from
                                                             // scratch, and two slots with the same garageSlot
                                                             // value make Add throw ArgumentException.
                                                             SetCurrentSlot(garage.GarageVersion);
                                                             SetLastSelectedSlot(GetCurrentSlot());
                                                             _garageDependencies.Clear();
                                                             for (int i = 0; i < garage.GarageSlots.Count; ++i)
                                                             {
                                                                GarageSlotDependency data = garage.GarageSlots[i];
                                                                _garageDependencies.Add((int)data.garageSlot, data);
                                                             }
                                                             // Cubes are rebuilt before the loaded flag is set,
                                                             // and GarageDataLoadedHandler then queues the
                                                             // remaining ready work.
                                                             RebuildSlots();
                                                             _garageDataLoaded = true;
                                                             GarageDataLoadedHandler();
                                                          }, RequestFailedHandler));
      fire.Execute();
   }

   /// <summary>
   /// Same load as LoadGarageData, but it leaves the loaded flag as it is during the request, also
   /// resets the last shown slot, and hands control to the caller's callback instead of queuing the
   /// ready work.
   /// </summary>
   public void LoadGarageDataThen(System.Action callback)
   {
      GarageGetRequest fire = ServiceRequestFactory.Create<GarageGetRequest>();
      fire.SetAnswer(new ServiceAnswer<GarageSlotSet>( garage =>
                                                          {
                                                             SetLastShownSlot(garage.GarageVersion);
                                                             SetCurrentSlot(garage.GarageVersion);
                                                             SetLastSelectedSlot(GetCurrentSlot());
                                                             _garageDependencies.Clear();
                                                             for (int i = 0; i < garage.GarageSlots.Count; ++i)
                                                             {
                                                                GarageSlotDependency data = garage.GarageSlots[i];
                                                                _garageDependencies.Add((int)data.garageSlot, data);
                                                             }
                                                             RebuildSlots();
                                                             _garageDataLoaded = true;
                                                             callback();
                                                          }, RequestFailedHandler));
      fire.Execute();
   }

   public void RefreshSlotsView()
   {
      // Passes a copy of the records in dictionary enumeration order together with the raw
      // slot-limit field, then refreshes the current record and pushes its name to listeners and
      // the prop.
      GetGarageView().PopulateSlots(new List<GarageSlotDependency>(_garageDependencies.Values), GetCurrentSlot(), _serverSlotLimit);
      UpdateCurrentSlotData();
      _onGarageNameUpdate(GetCurrentName());
      GetPropActivator().SetGarageNameAndBay(GetCurrentName(), GetCurrentBayIndex());
   }

   /// <summary>
   /// Compares with the last selected slot rather than the current one, so selecting the same slot
   /// twice raises the event once; nothing is sent to the server here.
   /// </summary>
   public void SelectSlot(uint slot)
   {
      if (slot != GetLastSelectedSlot())
      {
         SetLastSelectedSlot(slot);
         SetCurrentSlot(slot);
         _onGarageSelected(GetCurrentSlot());
      }
   }

   /// <summary>
   /// Moves both slot numbers without raising any event.
   /// </summary>
   public void SetCurrentSlotSilently(uint slot)
   {
      SetCurrentSlot(slot);
      SetLastSelectedSlot(GetCurrentSlot());
   }

   /// <summary>
   /// Relies on the edit presenter created when the garage first became ready; before that the
   /// field is null.
   /// </summary>
   public void ReleaseSlot()
   {
      _slotEditPresenter.DeleteSlot(GetCurrentSlot());
      UpdateCurrentSlotData();
   }

   /// <summary>
   /// Add throws ArgumentException if the slot number already has a record.
   /// </summary>
   public void AddSlot(GarageSlotDependency dependency)
   {
      _garageDependencies.Add((int)dependency.garageSlot, dependency);
      RefreshSlotsView();
   }

   /// <summary>
   /// Listeners are told before and after; the cube store is reset and then refilled from every
   /// slot's sunk cubes.
   /// </summary>
   public void RebuildSlots()
   {
      _onWillPopulateAll();
      CubeStore.ResetCubes();
      foreach (KeyValuePair<int, GarageSlotDependency> garageDependency in _garageDependencies)
      {
         RefreshSlotCubes(garageDependency.Value);
      }
      _onDidPopulateAll();
   }

   /// <summary>
   /// Only cube types that are valid and that the store reports having get their counts added;
   /// other entries are skipped.
   /// </summary>
   public void RefreshSlotCubes(GarageSlotDependency dependency)
   {
      foreach (KeyValuePair<uint, uint> pair in dependency.sunkCubes)
      {
         if (CubeTypeLookup.IsValidCubeType((CubeTypeID)pair.Key) && CubeStore.HasCube((CubeTypeID)pair.Key))
         {
            CubeStore.AddCubes((CubeTypeID)pair.Key, pair.Value);
         }
      }
   }

   /// <summary>
   /// Returns whether or not the garage view is active.
   /// </summary>
   public bool IsGarageActive()
   {
      return GetGarageView().IsActive();
   }

   #endregion

   #region Name Functions

   /// <summary>
   /// While the name field has focus, shortcuts are switched off so typing does not trigger them,
   /// and the field is filled with the current name.
   /// </summary>
   public void OnNameInputFocus(GameObject obj, bool state)
   {
      if (state)
      {
         GetGarageView().robotNameInput.value = GetCurrentName();
         GuiService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
      }
      else
      {
         GuiService.SetShortCutMode(ShortCutMode.OnlyGUINoSwitching);
      }
   }

   public void ApplyCurrentName()
   {
      ApplyName(GetCurrentName());
   }

   /// <summary>
   /// Updates a Crf name in a Slot
   /// </summary>
   public bool ApplyName(string name)
   {
      // The stored name is compared before it is overwritten, so it must not be null or Equals
      // throws. The view is refreshed only on a change, but listeners and the prop are updated on
      // every call, and the return value tells whether the name changed.
      int garageSlot = (int)GetCurrentSlot();
      bool isDifferent = !_garageDependencies[garageSlot].name.Equals(name);
      _garageDependencies[garageSlot].name = name;
      if (isDifferent)
      {
         GetGarageView().SetCurrentGarageData(GetCurrentSlot(), _garageDependencies[garageSlot]);
      }
      _onGarageNameUpdate(name);
      GetPropActivator().SetGarageNameAndBay(name, GetCurrentBayIndex());
      return isDifferent;
   }

   #endregion

   #region State machine

   /// <summary>
   /// _isBusy stays true until the success or error callback runs.
   /// </summary>
   public void SaveSlot()
   {
      // Listeners hear that an operation is starting before the request goes out. On success the
      // record is refreshed and listeners get, in order, saved, slot updated with the current
      // record, and slot selected; on failure only the error is shown.
      _onSlotOperationStarting();
      _isBusy = true;
      GarageBackend.RequestUserData(GetCurrentSlot(), () =>
                                                         {
                                                            _isBusy = false;
                                                            _onGarageSaved();
                                                            UpdateCurrentSlotData();
                                                            _onGarageSlotUpdated(_garageDependencies[(int)GetCurrentSlot()]);
                                                            _onSlotSelected(GetCurrentSlot());
                                                         }, err =>
                                                         {
                                                            _isBusy = false;
                                                            ShowError(err);
                                                         });
   }

   /// <summary>
   /// The starting event fires even when the request is skipped because the garage is not ready.
   /// The open request pushed here is popped in SlotSyncedHandler.
   /// </summary>
   public void SyncSlotToServer()
   {
      _onSlotOperationStarting();
      if (CanOpen())
      {
         PushOpenRequest();
         GarageBackend.RequestCatalogItem(GetCurrentSlot(), SlotSyncedHandler);
      }
   }

   /// <summary>
   /// Unlike SyncSlotToServer, it does not check CanOpen and requests the last selected slot rather
   /// than the current one. On answer the open request is popped before slots are rebuilt, and the
   /// callback may be null and runs before the slot-selected event.
   /// </summary>
   public void SyncSlotThen(System.Action callback)
   {
      _onSlotOperationStarting();
      PushOpenRequest();
      GarageBackend.RequestCatalogItem(GetLastSelectedSlot(), () =>
                                                                 {
                                                                    _onGarageLoaded();
                                                                    PopOpenRequest();
                                                                    RebuildSlots();
                                                                    SceneBuilder.Build<ClearSelectionCommand>().Execute();
                                                                    GetGarageView().SetCurrentGarageData(GetCurrentSlot(), _garageDependencies[(int)GetCurrentSlot()]);
                                                                    if (callback != null) { callback(); }
                                                                    _onSlotSelected(GetCurrentSlot());
                                                                 });
   }

   public bool IsMothershipActive2()
   {
      return GetPropActivator().IsMothershipActive();
   }

   public bool IsGaragePropActive()
   {
      return GetPropActivator().garageProp.activeSelf;
   }

   #endregion

   #region Private

   /// <summary>
   /// Pending open requests override everything and also disable the drive input. Otherwise the
   /// keyboard-disabled flag blocks shortcuts, and with the keyboard enabled all shortcuts are
   /// allowed only when no screen is active.
   /// </summary>
   void UpdateShortcutMode()
   {
      ShortCutMode shortCutMode = ShortCutMode.NoKeyboardInputAllowed;
      if (!IsKeyboardInputDisabled())
      {
         shortCutMode = GuiService.GetActiveScreen() == GuiScreens.None ? ShortCutMode.AllShortCuts : ShortCutMode.OnlyGUINoSwitching;
      }

      if (HasOpenRequests())
      {
         GuiService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
      }
      else
      {
         GuiService.SetShortCutMode(shortCutMode);
      }

      InputHandler.IsEnabled = !HasOpenRequests();
   }

   /// <summary>
   /// Same flush as in RunWhenReady, without adding an action.
   /// </summary>
   void InvokeReadyIfPossible()
   {
      if (CanOpen())
      {
         _onReady();
         _onReady = delegate { };
      }
   }

   /// <summary>
   /// Closes the garage screen, records the current slot as the shown one so a later TryHideGarage
   /// does not revert it, and keeps the loading screen up until the server answers. The error path
   /// only shows the error; when a loading screen exists, that path hides it and zeroes the count.
   /// </summary>
   void SelectCurrentSlotOnServer()
   {
      GuiService.CloseScreen(GuiScreens.Garage);
      SetLastShownSlot(GetCurrentSlot());
      PushOpenRequest();

      GarageSelectRequest fire = ServiceRequestFactory.Create<GarageSelectRequest, IdHolder>(new IdHolder(GetCurrentSlot()));
      fire.SetAnswer(new ServiceAnswer<IdHolder>(SlotSelectedOnServerHandler, ShowError));
      fire.Execute();
   }

   /// <summary>
   /// The answer stores the limit and may flush the ready queue; a failure hides the loading screen
   /// and shows the error.
   /// </summary>
   void RequestServerSlotLimit()
   {
      GarageSlotLimitRequest fire = ServiceRequestFactory.Create<GarageSlotLimitRequest>();
      fire.SetAnswer(new ServiceAnswer<uint>(ServerSlotLimitReceivedHandler, RequestFailedHandler));
      fire.Execute();
   }

   /// <summary>
   /// Writes the rank into the record of the current slot.
   /// </summary>
   void RobotRankChangedHandler(float robotRank, uint slot)
   {
      _garageDependencies[(int)GetCurrentSlot()].robotRanking = robotRank;
   }

   /// <summary>
   /// The tier is only cached here; UpdateCurrentSlotData copies it into the current record.
   /// </summary>
   void TierSelectedHandler(uint tier)
   {
      _selectedTier = tier;
   }

   /// <summary>
   /// Tells listeners the garage is opening and queues the last startup step: pop the startup open
   /// request, build the purchase handler and slot edit presenter on the view, and refresh the slot
   /// view. When both startup answers arrive after CubeStoreReadyHandler returns, SaveSlot was
   /// queued first and runs before this step.
   /// </summary>
   void GarageDataLoadedHandler()
   {
      _onGarageOpening();
      RunWhenReady(() =>
                      {
                         PopOpenRequest();
                         new GaragePurchaseHandler(GetGarageView(), IocContainer);
                         _slotEditPresenter = new GarageSlotEditPresenter(GetGarageView(), IocContainer);
                         RefreshSlotsView();
                      });
   }

   void ServerSlotLimitReceivedHandler(uint slotLimit)
   {
      _hasServerSlotLimit = true;
      _serverSlotLimit = slotLimit;
      InvokeReadyIfPossible();
   }

   /// <summary>
   /// The cube count is the number of dirty entities the world grid reports at call time, and
   /// ApplyCurrentName at the end also raises the name event.
   /// </summary>
   void UpdateCurrentSlotData()
   {
      int garageSlot = (int)GetCurrentSlot();
      _garageDependencies[garageSlot].robotTier = _selectedTier;
      _garageDependencies[garageSlot].numberCubes = (uint)CubeSource.GetDirtyEntities().Count;
      GetGarageView().SetCurrentGarageData(GetCurrentSlot(), _garageDependencies[garageSlot]);
      ApplyCurrentName();
   }

   /// <summary>
   /// The loading screen object is built once and reused, so later calls only activate it; its name
   /// and text come from resource lookups.
   /// </summary>
   void ShowLoadingScreen()
   {
      if (_loadingScreenGameObject == null)
      {
         _loadingScreenGameObject = GameObjectFactory.Build(ResourceStrings.Lookup(-700104509));
         _loadingScreenGameObject.name = ResourceStrings.Lookup(-700119781);
         _loadingScreenGameObject.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700104686));
      }
      _loadingScreenGameObject.SetActive(true);
   }

   /// <summary>
   /// Zeroing the count here discards every outstanding push, so pops that arrive later for those
   /// requests are ignored.
   /// </summary>
   void HideLoadingScreen()
   {
      _openRequestCount = 0;
      UpdateShortcutMode();
      if (_loadingScreenGameObject != null)
      {
         _loadingScreenGameObject.SetActive(false);
      }
   }

   /// <summary>
   /// The window gets the error's title, body, alternative text and both behaviours plus a
   /// localized label, and the loading screen is hidden afterwards.
   /// </summary>
   void ShowRetryErrorWindow(ServiceBehaviour err)
   {
      ErrorWindow.ShowErrorWindow(new GenericErrorData(err.errorTitle,
                                                       err.errorBody,
                                                       StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103726)),
                                                       err.alternativeText,
                                                       err.MainBehaviour,
                                                       err.Alternative),
                                  null, true);
      HideLoadingScreen();
   }

   /// <summary>
   /// HideLoadingScreen zeroes the count, so the PopOpenRequest after it returns early.
   /// </summary>
   void RequestFailedHandler(ServiceBehaviour err)
   {
      HideLoadingScreen();
      ShowError(err);
      PopOpenRequest();
   }

   /// <summary>
   /// The retry window is used whenever the loading screen object exists, even inactive, because
   /// after first use it is only deactivated; otherwise the standard window is shown.
   /// </summary>
   void ShowError(ServiceBehaviour err)
   {
      if (_loadingScreenGameObject != null)
      {
         ShowRetryErrorWindow(err);
      }
      else
      {
         ErrorWindow.ShowStandardErrorWindow(err);
      }
   }

   /// <summary>
   /// Fetches the saved slot's snapshot and rebuilds that record's sunk-cube counts from its cube
   /// list, grouped by each cube's SessionId. Example: cubes with ids 5, 5 and 9 give {5: 2, 9: 1}.
   /// The snapshot's slot must already have a record, and the cube store is not touched here.
   /// </summary>
   void RobotSavedHandler(uint slot)
   {
      IServiceRequest fire = ServiceRequestFactory.Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(slot, true)).
         SetAnswer(new ServiceAnswer<GarageSlotSnapshot>(snapshot =>
                                                            {
                                                               GarageSlotDependency dependency = _garageDependencies[(int)snapshot.SlotId];
                                                               dependency.sunkCubes = new Dictionary<uint, uint>();
                                                               foreach (OrientationCodec cube in snapshot.RobotData.GetCubes().GetCubes())
                                                               {
                                                                  uint cubeTypeId = cube.SessionId;
                                                                  if (!dependency.sunkCubes.ContainsKey(cubeTypeId))
                                                                  {
                                                                     dependency.sunkCubes[cubeTypeId] = 0;
                                                                  }
                                                                  dependency.sunkCubes[cubeTypeId]++;
                                                               }
                                                               GetGarageView().SetCurrentGarageData(snapshot.SlotId, dependency);
                                                            }, ShowError));
      fire.Execute();
   }

   /// <summary>
   /// Remembers that the garage screen was blocked so PopOpenRequest can show it again once
   /// requests finish.
   /// </summary>
   void ScreenBlockedHandler(GuiScreens screen)
   {
      if (screen == GuiScreens.Garage)
      {
         _lastScreenWasGarage = true;
      }
   }

   string GetCurrentName()
   {
      return _garageDependencies[(int)GetCurrentSlot()].name;
   }

   uint GetCurrentBayIndex()
   {
      return GetGarageView().GetCurrentBayViewIndex();
   }

   /// <summary>
   /// Each cube store change restarts startup: one open request is pushed, both loads start, and
   /// SaveSlot is queued to run once both have answered and a view is set.
   /// </summary>
   void CubeStoreReadyHandler()
   {
      PushOpenRequest();
      LoadGarageData();
      RequestServerSlotLimit();
      RunWhenReady(SaveSlot);
   }

   /// <summary>
   /// Order: listeners learn the slot has loaded, cubes are rebuilt and the record refreshed, the
   /// selection is cleared, and then the open request from SyncSlotToServer is popped before
   /// slot-selected fires.
   /// </summary>
   void SlotSyncedHandler()
   {
      _onGarageLoaded();
      RebuildSlots();
      UpdateCurrentSlotData();
      _onGarageSlotUpdated(_garageDependencies[(int)GetCurrentSlot()]);
      SceneBuilder.Build<ClearSelectionCommand>().Execute();
      PopOpenRequest();
      _onSlotSelected(GetCurrentSlot());
   }

   /// <summary>
   /// Pops the request pushed by SelectCurrentSlotOnServer after refreshing the view.
   /// </summary>
   void SlotSelectedOnServerHandler(IdHolder result)
   {
      GetGarageView().SetCurrentGarageData(GetCurrentSlot(), _garageDependencies[(int)GetCurrentSlot()]);
      PopOpenRequest();
   }

   #endregion

   /// <summary>
   /// Actions waiting for CanOpen; see RunWhenReady.
   /// </summary>
   System.Action _onReady = delegate { };
   /// <summary>
   /// Pending open requests; nonzero means the loading screen is up and input is blocked.
   /// </summary>
   uint _openRequestCount;
   bool _asynchronousCallbackComplete;
   bool _lastScreenWasGarage;
   /// <summary>
   /// Slot records keyed by slot number cast to int.
   /// </summary>
   Dictionary<int, GarageSlotDependency> _garageDependencies = new Dictionary<int, GarageSlotDependency>();
   GarageSlotEditPresenter _slotEditPresenter;
   uint _serverSlotLimit;
   uint _selectedTier;
   /// <summary>
   /// Created on the first ShowLoadingScreen and kept until framework destruction.
   /// </summary>
   GameObject _loadingScreenGameObject;
   bool _hasServerSlotLimit;
   bool _garageDataLoaded;
   bool _isBusy;
   bool _isAvailable;

   GarageView _garageView;
   MothershipPropActivator _mothershipPropActivator;
   Vector3 _cameraPosition;
   Vector3 _cameraTarget;
   uint _lastShownSlot;
   uint _currentGarageSlot;
   uint _lastSelectedSlot;
   bool _keyboardInputDisabled;
   bool _isPreviewing;
}
