internal sealed partial class GameEventsBridge : Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization {
    /// <summary>
    /// Native handle filled by owgame_events_create through ref. It stays IntPtr.Zero until
    /// CreateEventsInfo runs, and OnFrameworkDestroyed closes it only when it is non-zero. Every
    /// transaction and SetInfoKey call passes this handle.
    /// </summary>
    private System.IntPtr eventsHandle;
    private string cubeListText;
    private string friendListText;
    private uint friendCount;
    private uint garageSlotId;
    private System.Collections.Generic.Dictionary<uint, uint> cubeCountsById;
    private System.Collections.Generic.List<CubeTypeID> loadedCubeTypes;
    /// <summary>
    /// Gate for OnCubeCountChanged: false while garage slots are refreshing, and true once they are
    /// refreshed or the garage opens.
    /// </summary>
    private bool trackCubeChanges;
    /// <summary>
    /// Ids from the last unlocked-list answer; the field is reassigned to that answer's list object
    /// rather than filled from it.
    /// </summary>
    private System.Collections.Generic.List<uint> unlockedIds = new System.Collections.Generic.List<uint>();
    /// <summary>
    /// Separator-joined unlocked text last sent to the unlocked category; it starts empty, is
    /// rebuilt by OnUnlockedListLoaded and is extended by AppendUnlocked.
    /// </summary>
    private string unlockedNames = string.Empty;
    private string robotStatus;
    private uint robotStatusValue;
    /// <summary>
    /// Maps a cube type ID to its catalog nameStrKey. It is built once in CreateEventsInfo, and
    /// those names are also the key names of the cube category, so a count is written for a cube
    /// only when its ID is in here.
    /// </summary>
    private System.Collections.Generic.Dictionary<uint, string> cubeNamesById;
    /// <summary>
    /// Static initializer: EnableLogger runs once, when the type is first initialized and before
    /// any instance exists; the stored 1 only gives the initializer a value.
    /// </summary>
    private static int loggerEnabled = EnableLogger();
    /// <summary>
    /// Listeners are attached first and CreateEventsInfo runs last, so eventsHandle is set only
    /// after every listener is in place; CreateEventsInfo then starts the initial service requests.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized() {
        PlayerLevel.OnPlayerLevelChanged(new System.Action<uint>(OnLevelChanged));
        LevelAdvancement.OnPlayerLevelProgressLoaded(new System.Action<float>(OnLevelProgressLoaded));
        PlayerProgress.AddProgressListener(new System.Action<float, uint>(OnProgressChanged));
        Wallet.AddWalletChangedListener(new System.Action<uint, uint>(OnWalletChanged));
        ModuleEvents.AddCubeListener(new System.Action<uint>(RequestGarageSlot));
        CubeStateService.AddCountChangedListener(new System.Action<CubeTypeID, uint>(OnCubeCountChanged));
        UiEvents.AddOpeningListener(new System.Action(OnGarageOpening));
        UiEvents.AddNameChangedListener(new System.Action<string>(OnNameChanged));
        UiEvents.AddSlotsRefreshingListener(new System.Action(OnSlotsRefreshing));
        UiEvents.AddSlotsRefreshedListener(new System.Action(OnSlotsRefreshed));
        WorldEvents.AddListener(new System.Action(RequestRobotStatus));
        CreateEventsInfo();
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        // Each removal passes a new delegate, so matching relies on delegate equality (same target
        // and method), not on instance identity. The removals mirror the registrations one for
        // one, in the same order.
        PlayerLevel.UnregisterOnPlayerLevelChanged(new System.Action<uint>(OnLevelChanged));
        LevelAdvancement.RemovePlayerLevelProgressLoaded(new System.Action<float>(OnLevelProgressLoaded));
        PlayerProgress.RemoveProgressListener(new System.Action<float, uint>(OnProgressChanged));
        Wallet.RemoveWalletChangedListener(new System.Action<uint, uint>(OnWalletChanged));
        ModuleEvents.RemoveCubeListener(new System.Action<uint>(RequestGarageSlot));
        CubeStateService.RemoveCountChangedListener(new System.Action<CubeTypeID, uint>(OnCubeCountChanged));
        UiEvents.RemoveOpeningListener(new System.Action(OnGarageOpening));
        UiEvents.RemoveNameChangedListener(new System.Action<string>(OnNameChanged));
        UiEvents.RemoveSlotsRefreshingListener(new System.Action(OnSlotsRefreshing));
        UiEvents.RemoveSlotsRefreshedListener(new System.Action(OnSlotsRefreshed));
        WorldEvents.RemoveListener(new System.Action(RequestRobotStatus));
        // Skips the close when creation never ran or never filled the handle.
        if (eventsHandle != System.IntPtr.Zero) {
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_close(eventsHandle);
        }
    }
    /// <summary>
    /// Turns on the native library's logger with a looked-up string; it is called from the
    /// loggerEnabled initializer.
    /// </summary>
    private static int EnableLogger() {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_turn_on_logger(ResourceStrings.Lookup(-700076353));
        return 1;
    }
    /// <summary>
    /// Properties marked Svelto.IoC.Inject are filled by the container through their setters. Their
    /// getters are private, so the values are read only inside this class, except for
    /// RequestFactory, whose getter is public.
    /// </summary>
    [Svelto.IoC.Inject]
    public IPlayerLevel PlayerLevel {
        private get { return playerLevel; }
        set {
            playerLevel = value;
        }
    }
    private IPlayerLevel playerLevel;
    [Svelto.IoC.Inject]
    public IPlayerLevelAdvancementController LevelAdvancement {
        private get { return levelAdvancement; }
        set {
            levelAdvancement = value;
        }
    }
    private IPlayerLevelAdvancementController levelAdvancement;
    [Svelto.IoC.Inject]
    public Mothership.IWallet Wallet {
        private get { return wallet; }
        set {
            wallet = value;
        }
    }
    private Mothership.IWallet wallet;
    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get { return serviceRequestFactory; }
        set {
            serviceRequestFactory = value;
        }
    }
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;
    [Svelto.IoC.Inject]
    public RequestFactory ShopRequestFactory {
        private get { return shopRequestFactory; }
        set {
            shopRequestFactory = value;
        }
    }
    private RequestFactory shopRequestFactory;
    [Svelto.IoC.Inject]
    public ICubeStatsTracker PlayerProgress {
        private get { return playerProgress; }
        set {
            playerProgress = value;
        }
    }
    private ICubeStatsTracker playerProgress;
    [Svelto.IoC.Inject]
    public ICubeTypeCatalog CubeInventory {
        private get { return cubeInventory; }
        set {
            cubeInventory = value;
        }
    }
    private ICubeTypeCatalog cubeInventory;
    [Svelto.IoC.Inject]
    public ICubeCatalog CubeCatalog {
        private get { return cubeCatalog; }
        set {
            cubeCatalog = value;
        }
    }
    private ICubeCatalog cubeCatalog;
    [Svelto.IoC.Inject]
    public IUnlockedItemsData UnlockedItems {
        private get { return unlockedItems; }
        set {
            unlockedItems = value;
        }
    }
    private IUnlockedItemsData unlockedItems;
    [Svelto.IoC.Inject]
    public CubeInventory CubeStateService {
        private get { return cubeStateService; }
        set {
            cubeStateService = value;
        }
    }
    private CubeInventory cubeStateService;
    [Svelto.IoC.Inject]
    public RequestFactoryProxy RequestFactory {
        get { return requestFactory; }
        set {
            requestFactory = value;
        }
    }
    private RequestFactoryProxy requestFactory;
    [Svelto.IoC.Inject]
    public CubeLoader ModuleEvents {
        private get { return moduleEvents; }
        set {
            moduleEvents = value;
        }
    }
    private CubeLoader moduleEvents;
    [Svelto.IoC.Inject]
    public GarageController UiEvents {
        private get { return uiEvents; }
        set {
            uiEvents = value;
        }
    }
    private GarageController uiEvents;
    [Svelto.IoC.Inject]
    public IEventDispatcher2 WorldEvents {
        private get { return worldEvents; }
        set {
            worldEvents = value;
        }
    }
    private IEventDispatcher2 worldEvents;
    [Svelto.IoC.Inject]
    public GarageController SecondaryUiEvents {
        private get { return secondaryUiEvents; }
        set {
            secondaryUiEvents = value;
        }
    }
    private GarageController secondaryUiEvents;
    /// <summary>
    /// Builds the key lists for five categories (player, robot, cube counts, unlocked, status) and
    /// creates the native events object from them. It then calls RequestInitialInfo, whose writes
    /// need eventsHandle to be set.
    /// </summary>
    private void CreateEventsInfo() {
        // Player keys in order: user name, level, level progress, the two wallet balances, cube
        // summary, cube data, robot status, the name from the garage, and two more.
        OWGameEvents.OwGameEventsDllWrapper.Key[] playerKeys = new OWGameEvents.OwGameEventsDllWrapper.Key[] {
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700089500), Size = 32u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076399), Size = 3u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076401), Size = 8u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076314), Size = 10u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076331), Size = 10u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076350), Size = 16u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076493), Size = 10u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076509), Size = 6u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076516), Size = 32u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076427), Size = 1000u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076446), Size = 100u }
        };
        // Robot keys in order: name, movement categories, weapon categories, progress, progress
        // total and garage slot ID.
        OWGameEvents.OwGameEventsDllWrapper.Key[] robotKeys = new OWGameEvents.OwGameEventsDllWrapper.Key[] {
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076453), Size = 20u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076469), Size = 15u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076121), Size = 15u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076139), Size = 20u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076160), Size = 6u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076034), Size = 6u }
        };
        // Each cube in CubeCatalog.cubeKeys gets a count key named by its nameStrKey, with Size
        // 10. Dictionary.Add throws if two entries share an ID. The key array is sized to
        // cubeKeys.Count, so keyIndex ends exactly at its length.
        cubeNamesById = new System.Collections.Generic.Dictionary<uint, string>();
        OWGameEvents.OwGameEventsDllWrapper.Key[] cubeCountKeys = new OWGameEvents.OwGameEventsDllWrapper.Key[CubeCatalog.cubeKeys.Count];
        int keyIndex = 0;
        foreach (CubeTypeID cubeType in CubeCatalog.cubeKeys) {
            cubeNamesById.Add(cubeType.ID, CubeCatalog.CubeTypeDataOf((CubeTypeID)cubeType.ID).nameStrKey);
            cubeCountKeys[keyIndex] = new OWGameEvents.OwGameEventsDllWrapper.Key { Name = cubeNamesById[cubeType.ID], Size = 10u };
            keyIndex++;
        }
        // A single key holds all unlocked names; its Size is 20 per cube type known to
        // CubeInventory, so 40 types give 800.
        OWGameEvents.OwGameEventsDllWrapper.Key[] unlockedKeys = new OWGameEvents.OwGameEventsDllWrapper.Key[] {
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076052), Size = (uint)(CubeInventory.GetAllCubeTypes().Count * 20) }
        };
        // The first key has the same name as the eighth player key, and RequestRobotStatus writes
        // the status text to both.
        OWGameEvents.OwGameEventsDllWrapper.Key[] statusKeys = new OWGameEvents.OwGameEventsDllWrapper.Key[] {
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076509), Size = 6u },
            new OWGameEvents.OwGameEventsDllWrapper.Key { Name = ResourceStrings.Lookup(-700076072), Size = 10u }
        };
        // The using blocks dispose all five category objects as soon as owgame_events_create
        // returns, in reverse order of creation.
        using (OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory playerCategory = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory(ResourceStrings.Lookup(-700066274), playerKeys))
        using (OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory robotCategory = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory(ResourceStrings.Lookup(-700076085), robotKeys))
        using (OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory cubeCategory = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory(ResourceStrings.Lookup(-700076253), cubeCountKeys))
        using (OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory unlockedCategory = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory(ResourceStrings.Lookup(-700076257), unlockedKeys))
        using (OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory statusCategory = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory(ResourceStrings.Lookup(-700076274), statusKeys)) {
            uint infoSize = 10480u;
            // Matches the length of categories below (5); adding a category means changing both.
            uint categoryCount = 5u;
            OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory[] categories = new OWGameEvents.OwGameEventsDllWrapper.OwGameInfoCategory[] {
                playerCategory,
                robotCategory,
                cubeCategory,
                unlockedCategory,
                statusCategory
            };
            // Fills eventsHandle through ref; the categories are passed in the order player,
            // robot, cube, unlocked, status.
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_create(infoSize, categoryCount, categories, ref eventsHandle);
        }
        RequestInitialInfo();
    }
    /// <summary>
    /// Starts five service requests, each with its own answer and failure callbacks, then writes
    /// the user name at once. Every info write here sits in its own begin/commit transaction.
    /// </summary>
    private void RequestInitialInfo() {
        GetFriendsRequest friendsRequest;
        IListRequest unlockedRequest;
        CubeSummaryRequest summaryRequest;
        CubeDataRequest2 cubeDataRequest;
        // A cube list failure is sent to RemoteLogger and also printed to the console as title,
        // looked-up separator and body; no error window is shown.
        Svelto.ServiceLayer.IServiceRequest cubeListRequest = RequestFactory.Create<CubeListRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<string>>(new System.Action<System.Collections.Generic.IList<string>>(OnCubeListLoaded), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>((Svelto.ServiceLayer.ServiceBehaviour behaviour) => {
            RemoteLogger.LogErrorWithDefaults(behaviour.errorTitle, behaviour.errorBody, null, null);
            Utility.Console.LogError(behaviour.errorTitle + ResourceStrings.Lookup(-700094770) + behaviour.errorBody);
        })));
        cubeListRequest.Execute();
        // The friends request comes from ShopRequestFactory and is initialized before it runs.
        friendsRequest = ShopRequestFactory.Create<GetFriendsRequest>();
        friendsRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>>(new System.Action<System.Collections.Generic.IList<PayloadEnvelope>>(OnFriendsLoaded), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnFriendsRequestFailed)));
        friendsRequest.Initialize();
        friendsRequest.Execute();
        // The unlocked list's cache is cleared before Execute, and OnUnlockedListLoaded receives
        // the ids.
        unlockedRequest = ServiceRequestFactory.Create<IListRequest>();
        unlockedRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<System.Collections.Generic.List<uint>>(new System.Action<System.Collections.Generic.List<uint>>(OnUnlockedListLoaded), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnListRequestFailed)));
        unlockedRequest.ClearCache();
        unlockedRequest.Execute();
        summaryRequest = ServiceRequestFactory.Create<CubeSummaryRequest>();
        // The summary text goes to the sixth player key (Size 16).
        summaryRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<string>(new System.Action<string>((string summary) => {
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
            SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076350), summary);
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        }), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnSummaryRequestFailed)));
        summaryRequest.Execute();
        cubeDataRequest = ServiceRequestFactory.Create<CubeDataRequest2>();
        // The cube data text goes to the seventh player key (Size 10).
        cubeDataRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<string>(new System.Action<string>((string cubeData) => {
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
            SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076493), cubeData);
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        }), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnCubeDataRequestFailed)));
        cubeDataRequest.Execute();
        // The user name from ServiceLocator goes to the first player key right away, in its own
        // transaction.
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700089500), ServiceLocator.GetInstance().GetUserName());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    /// <summary>
    /// Writes the same name to two places, the ninth player key and the first robot key, in a
    /// single transaction.
    /// </summary>
    private void OnNameChanged(string name) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076516), name);
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076453), name);
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    private void OnSlotsRefreshed() {
        trackCubeChanges = true;
    }
    /// <summary>
    /// Turns cube count tracking off while slots refresh, so OnCubeCountChanged ignores counts
    /// during that time; OnSlotsRefreshed turns it back on.
    /// </summary>
    private void OnSlotsRefreshing() {
        trackCubeChanges = false;
    }
    private void OnListRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
    /// <summary>
    /// Rebuilds unlockedNames from scratch. For each id with catalog data it appends the
    /// nameStrKey, plus a separator unless that id is the list's last one. For ids [4, 9] with
    /// names A and B, the text is A, separator, B. The result replaces the unlocked key.
    /// </summary>
    private void OnUnlockedListLoaded(System.Collections.Generic.List<uint> ids) {
        unlockedIds = ids;
        unlockedNames = string.Empty;
        foreach (uint cubeId in unlockedIds) {
            if (CubeCatalog.CubeTypeDataOf((CubeTypeID)cubeId) != null) {
                unlockedNames += CubeCatalog.CubeTypeDataOf((CubeTypeID)cubeId).nameStrKey;
                if (unlockedIds.IndexOf(cubeId) != unlockedIds.Count - 1) {
                    unlockedNames += ResourceStrings.Lookup(-700103917);
                }
            }
        }
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700076257), ResourceStrings.Lookup(-700076052), unlockedNames);
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    /// <summary>
    /// Called on each WorldEvents event. It asks for the robot status and, on an answer, picks one
    /// of two looked-up texts by isActive and keeps the count. It then writes the status to the
    /// status category and the eighth player key, and the count to the second status key.
    /// </summary>
    private void RequestRobotStatus() {
        IStatusRequest request = ServiceRequestFactory.Create<IStatusRequest>();
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<RobotStatusAnswer>(new System.Action<RobotStatusAnswer>((RobotStatusAnswer answer) => {
            if (answer.isActive) {
                robotStatus = ResourceStrings.Lookup(-700076168);
            } else {
                robotStatus = ResourceStrings.Lookup(-700076178);
            }
            robotStatusValue = answer.count;
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
            SetInfoKey(ResourceStrings.Lookup(-700076274), ResourceStrings.Lookup(-700076509), robotStatus);
            SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076509), robotStatus);
            SetInfoKey(ResourceStrings.Lookup(-700076274), ResourceStrings.Lookup(-700076072), robotStatusValue.ToString());
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        }), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnRobotStatusFailed)));
        request.Execute();
    }
    /// <summary>
    /// Adds a separator and the numeric cube ID, not its name, to the current unlockedNames, then
    /// sends the whole text again. Starting from A, cubeId 12 gives A, separator, 12.
    /// </summary>
    private void AppendUnlocked(uint cubeId) {
        unlockedNames += ResourceStrings.Lookup(-700103917);
        unlockedNames += cubeId.ToString();
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700076257), ResourceStrings.Lookup(-700076052), unlockedNames);
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    /// <summary>
    /// Sets tracking on and, in one transaction, writes the current count of every catalog cube
    /// that the inventory has and that has a name in cubeNamesById. It then removes itself from
    /// UiEvents so later openings do not repeat this.
    /// </summary>
    private void OnGarageOpening() {
        trackCubeChanges = true;
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        for (int i = 0; i < CubeCatalog.cubeKeys.Count; i++) {
            CubeTypeID cubeType = CubeCatalog.cubeKeys[i];
            if (cubeNamesById.ContainsKey(cubeType.ID) && CubeStateService.HasCube(cubeType)) {
                SetInfoKey(ResourceStrings.Lookup(-700076253), cubeNamesById[cubeType.ID], CubeStateService.GetCount(cubeType).ToString());
            }
        }
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        UiEvents.RemoveOpeningListener(new System.Action(OnGarageOpening));
    }
    /// <summary>
    /// Writes only while trackCubeChanges is true and the cube has a count key; other calls are
    /// dropped, not queued.
    /// </summary>
    private void OnCubeCountChanged(CubeTypeID cubeType, uint count) {
        if (trackCubeChanges && cubeNamesById.ContainsKey(cubeType.ID)) {
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
            SetInfoKey(ResourceStrings.Lookup(-700076253), cubeNamesById[cubeType.ID], count.ToString());
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        }
    }
    /// <summary>
    /// Called with a slot ID from ModuleEvents. It requests that slot with the flag true, hands the
    /// answer to OnGarageSlotLoaded, and shows the standard error window on failure.
    /// </summary>
    private void RequestGarageSlot(uint slotId) {
        Svelto.ServiceLayer.IServiceRequest request = ServiceRequestFactory.Create<IPhotonOperation2, GarageSlotRequestData>(new GarageSlotRequestData(slotId, true)).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<GarageSlotSnapshot>(new System.Action<GarageSlotSnapshot>(OnGarageSlotLoaded), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>((Svelto.ServiceLayer.ServiceBehaviour behaviour) => {
            ErrorWindow.ShowStandardErrorWindow(behaviour);
        })));
        request.Execute();
    }
    /// <summary>
    /// Writes the level to the second player key (Size 3), then unregisters, so later level changes
    /// are not recorded here.
    /// </summary>
    private void OnLevelChanged(uint level) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076399), level.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        PlayerLevel.UnregisterOnPlayerLevelChanged(new System.Action<uint>(OnLevelChanged));
    }
    /// <summary>
    /// Writes the progress, via float.ToString, to the third player key (Size 8).
    /// </summary>
    private void OnLevelProgressLoaded(float progress) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076401), progress.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
        // Unregisters through the same remove method used at destruction.
        LevelAdvancement.RemovePlayerLevelProgressLoaded(new System.Action<float>(OnLevelProgressLoaded));
    }
    /// <summary>
    /// The first balance goes to the fourth player key and the second to the fifth; both have Size
    /// 10.
    /// </summary>
    private void OnWalletChanged(uint firstBalance, uint secondBalance) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076314), firstBalance.ToString());
        SetInfoKey(ResourceStrings.Lookup(-700066274), ResourceStrings.Lookup(-700076331), secondBalance.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    private void OnSummaryRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
    private void OnCubeDataRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
    /// <summary>
    /// Unlike the other failure handlers, this one logs remotely and shows no window.
    /// </summary>
    private void OnFriendsRequestFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        RemoteLogger.LogErrorWithDefaults(behaviour.errorTitle, behaviour.errorBody, null, null);
    }
    /// <summary>
    /// Keeps the slot ID, then in one transaction writes the separator-joined movement categories,
    /// the weapon categories and the slot ID to the robot's second, third and sixth keys.
    /// </summary>
    private void OnGarageSlotLoaded(GarageSlotSnapshot slot) {
        garageSlotId = slot.SlotId;
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        string movement = StringUtil.EnumListToString<MovementCategory>(ResourceStrings.Lookup(-700103917), slot.movementCategories);
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076469), movement);
        string weapons = StringUtil.EnumListToString<WeaponCategory>(ResourceStrings.Lookup(-700103917), slot.weaponOrder.GetWeaponCategories());
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076121), weapons);
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076034), garageSlotId.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    /// <summary>
    /// The progress goes to the fourth robot key and the total to the fifth.
    /// </summary>
    private void OnProgressChanged(float progress, uint total) {
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_begin_info_transaction(eventsHandle);
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076139), progress.ToString());
        SetInfoKey(ResourceStrings.Lookup(-700076085), ResourceStrings.Lookup(-700076160), total.ToString());
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_commit_info_transaction(eventsHandle);
    }
    private void OnRobotStatusFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
    /// <summary>
    /// Every info write goes through here. The value is round-tripped through UTF-8 by
    /// GameObjectUtils.RoundTripUtf8, and the length passed is the char count of that result. Each
    /// caller here wraps it between begin and commit transaction calls.
    /// </summary>
    private void SetInfoKey(string category, string key, string value) {
        string encoded = GameObjectUtils.RoundTripUtf8(value);
        uint length = (uint)encoded.Length;
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_set_info_key(eventsHandle, category, key, length, encoded);
    }
}
