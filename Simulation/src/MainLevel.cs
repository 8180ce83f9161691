using System;
using UnityEngine;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.Context.Legacy;
using Svelto.Context;
using Svelto.Ticker;
using Svelto.IoC.Extensions.Context;

public sealed class MainLevel : ICompositionRoot, IUnityContextHierarchyChangedListener, IEntitySystemContext
{
    ///-------------------------------------------------------------------------
    public MainLevel()
    {
        // Forces a full collection and waits for finalizers before startup, so garbage left from a
        // previous scene is reclaimed before this scene allocates its services.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();

        // The three steps must run in this order: build options set includeEditorModule, which
        // InitializeContainer reads to decide whether GameEventsBridge is bound; the container
        // must hold every binding before InitializeEnginesRoot builds from it.
        try {
            new HardwareIdentifier().ReportIdentity(HardwareIdentifier.configKeyThirteen);
            InitializeBuildOptions();
            InitializeContainer();
            InitializeEnginesRoot();
        }
        catch (System.Exception e) {
            RemoteLogger.LogErrorWithDefaults ( "Main level constructor", e.Message, e.StackTrace, null );
            Utility.Console.LogError ("Unable to construct main level: " + e);
        }
    }


    ///-------------------------------------------------------------------------
    void ICompositionRoot.OnContextCreated(UnityContext contextView)
    {
        Transform transform = contextView.transform;

        // Passing true includes inactive children, so disabled behaviours are routed too.
        var behaviours = transform.GetComponentsInChildren<MonoBehaviour>(true);

        foreach (var behaviour in behaviours)
        {
            // Skips null entries from the returned array before routing.
            if (behaviour != null)
                ( (Svelto.Context.Legacy.IUnityContextHierarchyChangedListener) this  ).OnMonobehaviourAdded(behaviour);
        }
    }

    ///-------------------------------------------------------------------------
    void Svelto.Context.Legacy.IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour mb)
    {
        // Behaviours that are components are injected and also added to the engines root; any
        // other behaviour is only injected.
        IComponent component = mb as IComponent;

        if (component != null)
            ( ( IEntitySystemContext ) this ).AddComponent(component);
        else
            container.Inject<MonoBehaviour>(mb);
    }

    ///-------------------------------------------------------------------------
    void Svelto.Context.Legacy.IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour mb)
    {
        // Only components are unregistered; plain behaviours need no removal because they were
        // only injected.
        IComponent component = mb as IComponent;

        if (component != null)
            ( ( IEntitySystemContext ) this ).RemoveComponent(component);
    }

    ///-------------------------------------------------------------------------
    void IEntitySystemContext.AddComponent(IComponent component)
    {
        // Injection happens before the component reaches the engines root, so its dependencies are
        // filled when engines first see it.
        container.Inject<IComponent>(component);
        enginesRoot.AddComponent(component);
    }

    ///-------------------------------------------------------------------------
    void IEntitySystemContext.RemoveComponent(IComponent component)
    {
        // Removal only detaches from the engines root; nothing undoes the earlier injection.
        enginesRoot.RemoveComponent(component);
    }

    ///-------------------------------------------------------------------------
    void ICompositionRoot.OnContextInitialized()
    {
        Utility.Console.LogWarning("Framework initialized");

        // The error window gets the factory here rather than in the constructor, so it is only
        // usable once the context has been initialized.
        ErrorWindow.Init(factory);

        // Listeners registered in BuildControllers are told about initialization before the world
        // switch is completed below.
        _frameworkNotifier.NotifyFrameworkInitialized();

        // The cast with "as" yields null if the binding for IDispatchWorldSwitching is not a
        // WorldSwitcher, and the next line would then throw; it holds while line 143 binds
        // WorldSwitcher.
        var dispatchWorldSwitching = container.Build<IDispatchWorldSwitching>() as WorldSwitcher;
        dispatchWorldSwitching.CompleteSwitchIn();
    }

    ///-------------------------------------------------------------------------
    void ICompositionRoot.OnContextDestroyed()
    {
        _servicesConnection.RemoveFailedListener(_onConnectionLost);
        _frameworkNotifier.NotifyFrameworkDeinitialized();
    }

    /// ------------------------------------------------------------------------
    public IContainer container { get { return _container; } private set { _container = value; } }


    /// ------------------------------------------------------------------------
    public IEnginesRoot enginesRoot { get { return _enginesRoot; } private set { _enginesRoot = value; } }


    ///-------------------------------------------------------------------------
    void InitializeBuildOptions()
    {
        // The editor module flag is true only while the check for "BuildOptions.txt" succeeds at
        // startup; it is read once and not refreshed.
        includeEditorModule = ProcessChecker.IsProcessRunning("BuildOptions.txt");
    }

    /// ------------------------------------------------------------------------
    void InitializeContainer()
    {
        // The container takes the notifier so objects it builds can be tied to framework
        // initialization and destruction.
        container = new ContextContainer(_frameworkNotifier);
        _ticker = new DefaultTicker();
        // The factory is given this root so game objects it creates are routed back through
        // OnMonobehaviourAdded.
        factory = new Svelto.Context.GameObjectFactory(this);

        // Binds this instance, so anything asking for IEntitySystemContext gets this root and its
        // AddComponent and RemoveComponent.
        container.Bind<IEntitySystemContext>().AsSingle<MainLevel>(this);
        container.Bind<IMonoBehaviourFactory>().AsSingle<MonoBehaviourFactory>(new MonoBehaviourFactory(this));
        container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(factory);
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<ITicker>().AsSingle<ITicker>(_ticker);
        container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
        container.Bind<IEditorCubeFactory>().AsSingle<EditorCubeFactory>();
        // ICubeFactory and IEditorCubeFactory are both bound to EditorCubeFactory, each through
        // its own AsSingle binding.
        container.Bind<ICubeFactory>().AsSingle<EditorCubeFactory>();
        container.Bind<ICubeWorldInteractions>().AsSingle<CubePlacementController>();
        container.Bind<IWorldGrid>().AsSingle<MachineGrid>();
        // The interface side is CommandFactory2 and the implementation is
        // Svelto.IoC.CommandFactory.
        container.Bind<CommandFactory2>().AsSingle<Svelto.IoC.CommandFactory>();
        container.Bind<ICubeHolder>().AsSingle<InPlaceCubeProvider>();
        container.Bind<ICursorMode>().AsSingle<CursorMode>();
        container.Bind<CubeInventory>().AsSingle<CubeTypeCounter>();
        container.Bind<ICubeDepotData>().AsSingle<CubeDepot2>();
        container.Bind<Mothership.IWallet>().AsSingle<Wallet>();
        container.Bind<ICubeTypeCatalog>().AsSingle<CubeTypeRegistry>();
        container.Bind<IUnlockedItemsData>().AsSingle<UnlockedItemsData>();
        container.Bind<IGroupSettingsStore>().AsSingle<SetVolumesMothership>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
        container.Bind<MenuStateManager>().AsSingle<FlagListener>();
        container.Bind<IPlayerLevel>().AsSingle<PlayerLevelService>();
        container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        container.Bind<IPlayerLevelData>().AsSingle<PlayerLevelDataProvider>();
        container.Bind<ITierData>().AsSingle<TierDataProvider>();
        container.Bind<ITotalRPEarned>().AsSingle<RpEarnedTracker>();
        container.Bind<ISelectionSource>().AsSingle<TierRankTracker>();
        container.Bind<ICubeStatsTracker>().AsSingle<CargoWeightTracker>();
        container.Bind<IPlayerLevelAdvancementController>().AsSingle<LevelAdvancementController>();
        container.Bind<IUintEventSource>().AsSingle<PlayerLevelProgress>();
        container.Bind<IMachineTeleportAudio>().AsSingle<MachineTeleportAudioFabric>();
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuMothershipController>();
        container.Bind<ModuleBase>().AsSingle<ListenerFactory>();
        container.Bind<RequestFactory>().AsSingle<AppServiceRequestFactory>();
        container.Bind<FriendsFactory>().AsSingle<GameViewFactory>();
        container.Bind<IHandlerProvider>().AsSingle<MessageHandlerFactory>();
        container.Bind<IHandlerFactory>().AsSingle<HandlerFactory>();
        container.Bind<LocalServiceFactory>().AsSingle<ServiceRequestRegistry>();
        container.Bind<ContextFactory>().AsSingle<AtaRequestFactoryProvider>();
        container.Bind<ServiceRequestProvider>().AsSingle<RequestRelations>();
        container.Bind<AtaDependencyContainer>().AsSingle<AtaContainer>();
        container.Bind<IRelationFactory>().AsSingle<ServiceRelationFactory>();
        container.Bind<RequestFactoryProxy>().AsSingle<ServerRequestFactory>();
        container.Bind<NotificationSourceFactory>().AsSingle<NotificationSource>();
        container.Bind<ContextInterface>().AsSingle<ContextRegistrations>();
        container.Bind<ControllerBase>().AsSingle<RobotShopController>();
        container.Bind<ChatPresenterBase>().AsSingle<ServerSelector>();

        container.BindSelf<ContextProvider>();
        container.BindSelf<ServerRequestService>();
        container.BindSelf<ServiceBootstrapper>();
        container.BindSelf<ChatCommandHandler>();
        container.BindSelf<CubeCartInventory>();
        container.BindSelf<CategorySelection>();
        container.BindSelf<WeaponCountTracker>();
        container.BindSelf<LeagueBadgeTracker>();
        container.BindSelf<CubeCullingController>();
        container.BindSelf<RobotValidationController>();
        container.BindSelf<CubeSelectionModel>();
        container.BindSelf<CubeCatalog>();
        container.BindSelf<CubeStatsService>();
        container.BindSelf<CubeCatalog2>();
        container.BindSelf<NameCatalog>();
        container.BindSelf<HintController>();
        container.BindSelf<ErrorPopupController>();
        container.BindSelf<InputLockState>();
        container.BindSelf<NodeShiftController>();
        container.BindSelf<CubeBoundsCache>();
        container.BindSelf<EditingInputHandler2>();
        container.BindSelf<FirstInputDetector>();
        container.BindSelf<ErrorDialogController>();
        container.BindSelf<BuildModeScreen2>();
        container.BindSelf<AvatarEventSource>();
        container.BindSelf<InventoryScreen>();
        container.BindSelf<TechTreeScreen>();
        container.BindSelf<GameStateProvider>();
        container.BindSelf<SettingsScreenComponent>();
        container.BindSelf<SocialScreenMediator>();
        container.BindSelf<DriveOptions>();
        container.BindSelf<GuiScreenManager>();
        container.BindSelf<AvatarVisibilityController>();
        container.BindSelf<QuitNotifier>();
        container.BindSelf<RewardsController>();
        container.BindSelf<RewardsModel>();
        container.BindSelf<ControlsRemapScreen>();
        container.BindSelf<LobbyUpdateTicker>();
        container.BindSelf<BalanceRefreshTicker>();
        container.BindSelf<GarageController>();
        container.BindSelf<GarageScreen>();
        container.BindSelf<MothershipToggle>();
        container.BindSelf<BuildModeScreen>();
        container.BindSelf<MachineTeleporter>();
        container.BindSelf<EnterPlanetScreen>();
        container.BindSelf<LobbyFlow>();
        container.BindSelf<WorldSwitcher>();
        container.BindSelf<Mothership.RoboData>();
        container.BindSelf<SecondsElapsedTicker>();
        container.BindSelf<CountdownTimer2>();
        container.BindSelf<RegistrationErrorCommand>();
        container.BindSelf<RemoteSettings>();
        container.BindSelf<ApplicationModel>();
        container.BindSelf<ConsoleCommandRegistry>();
        container.BindSelf<UnitCollection>();
        container.BindSelf<ChatMessageSender>();
        container.BindSelf<ApplicationModel>();
        container.BindSelf<NoticeCommandHandler>();
        container.BindSelf<BuyPremiumScreen>();
        container.BindSelf<BonusModifierService>();
        container.BindSelf<GameRegistration>();
        container.BindSelf<BlurEffectToggle>();
        container.BindSelf<CreditsScreen>();
        container.BindSelf<TestModeScreen>();
        container.BindSelf<PracticeModeScreen>();
        container.BindSelf<PlatoonController>();
        container.BindSelf<PlatoonInviteController>();
        container.BindSelf<PlatoonModel>();
        container.BindSelf<FriendsManager>();
        container.BindSelf<RetryPrompt>();
        container.BindSelf<LogForwarder>();
        container.BindSelf<AudioVolumeSettings>();
        container.BindSelf<AudioSettings>();
        container.BindSelf<ProfanityFilter>();
        container.BindSelf<ChatSettings>();
        container.BindSelf<SocialOverlayScreen>();
        container.BindSelf<OverlayProviderFactory>();
        container.BindSelf<ChatScreen>();
        container.BindSelf<InfoScreenPresenter>();
        container.BindSelf<GarageSlotRewardHandler>();
        container.BindSelf<FirstVictoryBonusPresenter>();
        container.BindSelf<SellRobotPresenter>();
        container.BindSelf<GarageSlotManager>();
        // RobotShopController is bound again to ControllerBase after the binding at line 169, and
        // also to itself on the next line.
        container.Bind<ControllerBase>().AsSingle<RobotShopController>();
        container.BindSelf<RobotShopController>();
        container.BindSelf<RobotShopScreen>();
        container.BindSelf<RobotShopCommunityPresenter>();
        container.BindSelf<RobotShopPurchasePresenter>();
        container.BindSelf<RobotShopPurchaseHandler>();
        container.BindSelf<FrameTicker>();
        container.BindSelf<Mothership.RobotShopLoadingPresenter>();
        container.BindSelf<GarageThumbnailController>();
        container.BindSelf<ThumbnailService>();
        container.BindSelf<RobotUploadPresenter>();
        container.BindSelf<RateYourRobotController>();
        container.BindSelf<ErrorDisplayQueue>();
        container.BindSelf<CubeLoader>();
        container.BindSelf<CubeSetEventSource>();
        container.BindSelf<CubeVisibilityService>();
        container.BindSelf<CameraOrbitController>();
        container.BindSelf<RoomJoinService>();
        container.BindSelf<PartyValidator>();
        container.BindSelf<FloatPairBroadcaster>();
        container.BindSelf<GameModeGate>();
        container.BindSelf<GameModeAvailability>();
        container.BindSelf<RankingAvailabilityGate>();
        container.BindSelf<GameModeAvailabilityHandler>();
        container.BindSelf<RedeemCodeController>();
        container.BindSelf<EnterCodeScreenController>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<CubeMeshBatcher>();
        container.BindSelf<BuildAudioController>();
        container.BindSelf<ChatCommandHandler>();
        container.BindSelf<MirrorModeInput>();
        container.BindSelf<PlacementService>();
        container.BindSelf<RaycastResultStore>();
        container.BindSelf<OptInSettingsEngine>();
        container.BindSelf<GameModeProvider>();
        container.BindSelf<TutorialScreenPresenter>();
        container.BindSelf<LeagueScreenPresenter>();
        container.BindSelf<LeagueRewardsPresenter>();
        container.BindSelf<LeagueBadgeRewardController>();
        container.Bind<ILeagueScreenController>().AsSingle<LeagueScreenPresenter>();
        container.Bind<ILeagueBadgeAwardsController>().AsSingle<LeagueBadgeRewardController>();
        container.Bind<IRewardController>().AsSingle<RewardsController>();
        container.Bind<IPremiumAccount>().AsSingle<BonusModifierService>();
        container.BindSelf<LevelUpScreenPresenter>();
        container.BindSelf<LevelUpUnlocker>();
        container.BindSelf<SerialPieceBurnPurchaseState>();
        container.BindSelf<ChatPresenter>();
        container.BindSelf<ChatHistory>();
        container.Bind<CollisionRecoveryEngine>().AsSingle<CollisionRecoveryEngine>();
        container.BindSelf<Mothership.WeaponsUsedTracker>();
        container.BindSelf<GargeSlotsUsedTracker>();
        container.BindSelf<IEventDispatcher2>();
        container.BindSelf<LevelStatsReporter>();
        container.BindSelf<LobbyScreen>();
        // Bound only when the editor module flag is set; BuildControllers builds it under the same
        // condition, and the two checks must stay in step.
        if (includeEditorModule)
            container.BindSelf<GameEventsBridge>();
        container.BindSelf<SeasonScreen>();
        container.BindSelf<RobotSnapshotStore>();
        container.BindSelf<CallbackList>();
        container.BindSelf<RobotStateBuilder>();
        container.BindSelf<PaletteSelectionController>();
        container.BindSelf<ColorPaletteData>();
        container.BindSelf<EditingToolState>();
        container.BindSelf<CubeGunPresenter>();
        container.BindSelf<IUndoHistory>();
        container.BindSelf<PaintFillController>();
        container.BindSelf<PaintFillInput>();
        container.BindSelf<FrameRateSettings>();
        container.BindSelf<WeaponOrderController>();
        container.BindSelf<WeaponSubCategoryUtility>();
        container.BindSelf<WeaponReorderScreen>();
        container.BindSelf<Mothership.BundleAwardController>();
        container.BindSelf<EditingInputHandler>();
        container.BindSelf<MegaDeathInfoDialogueController> ();

    }


    /// ------------------------------------------------------------------------
    void InitializeEnginesRoot()
    {
        // The engines root must exist before any AddEngine or AddComponent call below.
        enginesRoot = new EnginesRoot();

        // Built before the screens so the same cursor mode instance reaches CharacterInputPlugin.
        var cursorMode = container.Build<ICursorMode>();
        var screenManager = container.Build<GuiScreenManager>();
        // Each screen is built through the container and handed to the manager at once; the pause
        // menu controller is cast with "as" and is null if it is not an IGuiScreen.
        screenManager.RegisterScreens(new IGuiScreen[] {
            container.Build<IPauseMenuController>() as IGuiScreen,
            container.Build<TechTreeScreen>(),
            container.Build<BuildModeScreen2>(),
            container.Build<InventoryScreen>(),
            container.Build<SettingsScreenComponent>(),
            container.Build<ControlsRemapScreen>(),
            container.Build<BuildModeScreen>(),
            container.Build<GarageScreen>(),
            container.Build<RobotShopScreen>(),
            container.Build<SocialOverlayScreen>(),
            container.Build<LobbyFlow>(),
            container.Build<EnterPlanetScreen>(),
            container.Build<BuyPremiumScreen>(),
            container.Build<RewardsController>(),
            container.Build<CreditsScreen>(),
            container.Build<TestModeScreen>(),
            container.Build<PracticeModeScreen>(),
            container.Build<GameStateProvider>(),
            container.Build<SocialScreenMediator>(),
            container.Build<ChatScreen>(),
            container.Build<InfoScreenPresenter>(),
            container.Build<EnterCodeScreenController>(),
            container.Build<TutorialScreenPresenter>(),
            container.Build<SeasonScreen>(),
            container.Build<LeagueScreenPresenter>(),
            container.Build<LeagueRewardsPresenter>(),
            container.Build<LeagueBadgeRewardController>(),
            container.Build<LevelUpScreenPresenter>(),
            container.Build<IUndoHistory>(),
            container.Build<WeaponReorderScreen>(),
            container.Build<Mothership.BundleAwardController>() });

        // Plugins are passed in this order to the input engine.
        var inputEngine = new InputEngine(container.Build<DriveOptions>(),
                                          new IInputPlugin[] { new CharacterInputPlugin( cursorMode ),
                                                               new MouseInputPlugin(),
                                                               new InputEventRouter(),
                                                               new EditingInputPlugin() });

        // The input engine is both an engine of the root and ticked every frame by the ticker.
        enginesRoot.AddEngine(inputEngine);
        _ticker.Add(inputEngine);


        enginesRoot.AddEngine(new WorldSwitchRunner(container.Build<WorldSwitcher>()));

        // The shortcut ticker shares the screen manager built above.
        _ticker.Add(new ShortcutTicker(screenManager));

        // These services are added to the ticker, which runs them through updates; each is the
        // single instance the container built.
        _ticker.Add(container.Build<HintController>());
        _ticker.Add(container.Build<LobbyUpdateTicker>());
        _ticker.Add(container.Build<BalanceRefreshTicker>());
        _ticker.Add(container.Build<BonusModifierService>());
        _ticker.Add(container.Build<PlatoonInviteController>());
        container.Build<LogForwarder>();
        _ticker.Add(container.Build<RetryPrompt>());
        // A lost web-services connection raises the error popup's connection-lost dialog.
        ErrorPopupController errorPopup = container.Build<ErrorPopupController>();
        _servicesConnection = ProfileServiceSingleton.Instance().GetClient();
        _onConnectionLost = delegate
        {
            ErrorPopupController.SetConnectionLost(true);
            if (errorPopup.CanShowError())
                errorPopup.TryShowError();
        };
        _servicesConnection.AddFailedListener(_onConnectionLost);
        _ticker.Add(container.Build<ControlsRemapScreen>());
        _ticker.Add(container.Build<CollisionRecoveryEngine>());
        _ticker.Add(container.Build<WeaponReorderScreen>());
        _ticker.Add(container.Build<PaintFillInput>());

        // The handler is built by hand from container singletons, so it is not injected itself.
        var shortcutHandler = new GameModeShortcutHandler( screenManager,
                                                           container.Build<GameModeGate>(),
                                                           container.Build<GameModeAvailability>(),
                                                           container.Build<GameModeAvailabilityHandler>(),
                                                           container.Build<RankingAvailabilityGate>(),
                                                           container.Build<GameModeProvider>() );

        enginesRoot.AddComponent(shortcutHandler);

        enginesRoot.AddComponent(container.Build<FirstInputDetector>());
        enginesRoot.AddComponent(container.Build<MirrorModeInput>());
        enginesRoot.AddComponent(container.Build<EditingInputHandler2>());
        // Built with new and then injected, so each call makes a fresh handler instead of a
        // container singleton.
        enginesRoot.AddComponent(container.Inject(new CursorModeInputHandler()));
        enginesRoot.AddComponent(container.Build<PaletteSelectionController>());
        enginesRoot.AddComponent(container.Build<EditingToolState>());
        enginesRoot.AddComponent(container.Build<RobotShopCommunityPresenter>());
        enginesRoot.AddComponent(container.Build<EditingInputHandler>());
        enginesRoot.AddComponent(container.Build<PlacementService>());
        enginesRoot.AddComponent(container.Build<PaintFillInput>());

        // Must run after the engines root and ticker are set up, since the controllers may rely on
        // them.
        BuildControllers();
    }

    /// ------------------------------------------------------------------------
    void BuildControllers()
    {
        // These are built only for their side effects; the returned instances are not kept here.
        container.Build<Mothership.WeaponsUsedTracker>();
        container.Build<GargeSlotsUsedTracker>();
        container.Build<IEventDispatcher2>();
        container.Build<LevelStatsReporter>();
        container.Build<CubeVisibilityService>();
        container.Build<CubeStatsService>();
        container.Build<BuildAudioController>();

        // The bootstrapper hears both framework initialization and destruction.
        _errorDialogueBootstrapper = container.Inject(new ErrorDialogueBootstrapper());

        _frameworkNotifier.AddFrameworkInitializationListener(_errorDialogueBootstrapper);
        _frameworkNotifier.AddFrameworkDestructionListener(_errorDialogueBootstrapper);

        // The lobby screen and notice command handler hear only destruction; references are kept
        // in fields.
        _lobbyScreen = container.Inject(new LobbyScreen());
        _frameworkNotifier.AddFrameworkDestructionListener(_lobbyScreen);

        _noticeCommandHandler = container.Inject(new NoticeCommandHandler());
        _frameworkNotifier.AddFrameworkDestructionListener(_noticeCommandHandler);

        _robotShopPurchaseHandler = container.Inject(new RobotShopPurchaseHandler());

        if (includeEditorModule)
            container.Build<GameEventsBridge>();
    }

    ///-------------------------------------------------------------------------
    public string GetTimestamp(DateTime value)
    {
        // Fixed-width sortable stamp down to ten-thousandths of a second; 2024-03-05 14:07:09.1234
        // gives 202403051407091234. The format uses the current culture's calendar.
        return value.ToString("yyyyMMddHHmmssffff");
    }

    private bool includeEditorModule;

    private ITicker _ticker;

    ///-------------------------------------------------------------------------
    private IGameObjectFactory factory { get; set; }
    /// <summary>
    /// Field initializer runs before the constructor body, so the notifier exists before
    /// InitializeContainer passes it to ContextContainer and before BuildControllers registers
    /// listeners on it.
    /// </summary>
    private Svelto.Context.IContextNotifer _frameworkNotifier = new ContextNotifier();
    private IContainer _container;
    private IEnginesRoot _enginesRoot;
    private LobbyScreen _lobbyScreen;
    private RobotShopPurchaseHandler _robotShopPurchaseHandler;
    private NoticeCommandHandler _noticeCommandHandler;
    private ErrorDialogueBootstrapper _errorDialogueBootstrapper;
    private ConnectionProxy _servicesConnection;
    private Action _onConnectionLost;
}
