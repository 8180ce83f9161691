/*
 * Builds and wires the simulation's object graph when a derived class is constructed, then reacts
 * to the Unity context's lifecycle callbacks. The constructor runs a fixed sequence. It creates a
 * dependency container bound to about two hundred types, then registers per-frame objects with a
 * ticker. Next it creates a legacy engines root and a node engines root, connecting the node
 * engines through shared observable objects, and finally constructs standalone services. Abstract
 * hooks let each derived context add its own bindings, tickables and engines at set points in that
 * sequence. Scene MonoBehaviours are injected, or added as legacy components, when the context is
 * created. Listeners registered on a shared notifier are told when the framework initializes and
 * when it is destroyed.
 */
using System;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Acts as the composition root, as the listener for MonoBehaviours added to or removed from the
/// context hierarchy, and as the entity-system context. It is bound into its own container as
/// IEntitySystemContext, so injected objects can add components back through it.
/// </summary>
public abstract class MainSimulation : ICompositionRoot, IUnityContextHierarchyChangedListener, IEntitySystemContext
{
    /// <summary>
    /// Created in SetupContainer before any bindings. The same instance is bound as
    /// IGameObjectFactory and later handed to ErrorWindow.Init and used by BuildGameObjects.
    /// </summary>
    protected IGameObjectFactory _gameObjectFactory;
    /// <summary>
    /// A DefaultTicker that receives every per-frame object in this class, including the node
    /// EnginesRoot itself. It is also bound as ITicker so injected objects share this instance.
    /// </summary>
    protected ITicker _tickEngine;
    /// <summary>
    /// Wraps the node EnginesRoot created at the end of SetupSimulationEngine. Node engines are
    /// added here, and scene descriptor holders are turned into entities through it in
    /// OnContextCreated.
    /// </summary>
    protected Svelto.ES.UnityEnginesRoot _nodeEnginesRoot;
    /// <summary>
    /// Assigned in SetupEntitySystemLegacy from the container and used there to register the chat
    /// screen.
    /// </summary>
    internal GuiScreenManager _guiScreenManager;
    /// <summary>
    /// Held for the lifetime of this object after being registered as a destruction listener in
    /// BuildClasses.
    /// </summary>
    private NoticeCommandHandler _noticeCommandHandler;
    /// <summary>
    /// Registered for both the initialization and the destruction notifications in BuildClasses.
    /// </summary>
    private ErrorDialogueBootstrapper _errorDialogueBootstrapper;
    /// <summary>
    /// Added to the node engines root and the ticker even though it is created inside the legacy
    /// setup method.
    /// </summary>
    private WheelPhysicsEngine _wheelPhysicsEngine;
    /// <summary>
    /// This instance, the firing observable and the player id observable below are bound in the
    /// container and also kept here. The wiring code in SetupEntitySystem can then pass the very
    /// same objects to engines it constructs by hand.
    /// </summary>
    private AudioLocator _audioLocator;
    private FiringObservable _firingObservable;
    private IntObservable _playerIdObservable;

    /// <summary>
    /// Initialized by a field initializer, so it exists before the constructor body runs and can be
    /// handed to the container in SetupContainer.
    /// </summary>
    protected IContextNotifer _contextNotifier = new ContextNotifier();

    /// <summary>
    /// The setup calls below depend on their order. SetupContainer creates the container, ticker
    /// and node engines root that every later step uses. SetupEntitySystemLegacy must precede
    /// SetupEntitySystem because the latter adds a component to enginesRoot, which is only created
    /// in the legacy step.
    /// </summary>
    protected MainSimulation()
    {
        // Forces a full collection and waits for pending finalizers, so garbage is reclaimed
        // before the large object graph below is allocated.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        
        InitBase();
        // Init is an abstract call made from the base constructor. It runs before the derived
        // constructor body and before the container exists, so overrides cannot use container or
        // enginesRoot there.
        Init();
        SetupContainer();
        SetupNodeEngines();
        SetupEntitySystemLegacy();
        SetupEntitySystem();
        BuildClasses();
        SetupMappingMonoToInterface();
    }

    //interface ICompositionRoot
    void ICompositionRoot.OnContextCreated(UnityContext contextView)
    {
        // Runs after the constructor has finished. The container and both engines roots are
        // therefore ready when scene objects are processed here.
        var rootTransform = contextView.transform;
        // Passing true includes components on inactive GameObjects, so disabled objects are
        // injected too.
        var monobehaviours = rootTransform.GetComponentsInChildren<MonoBehaviour>(
            true);
        // The first pass injects or registers every component. The second pass builds entities
        // only afterwards, so descriptor holders already have their dependencies when BuildEntity
        // runs.
        foreach (var monobehaviour in monobehaviours)
        {
            // Unity's overloaded comparison treats destroyed objects as null, so those are
            // skipped.
            if (monobehaviour != null)
                ((IUnityContextHierarchyChangedListener) this).OnMonobehaviourAdded(monobehaviour);
        }
        // The scene's node holders (the HUD's power bar) make their objects entities.
        foreach (var monobehaviour in monobehaviours)
        {
            // The entity ID is the GameObject's instance ID. A GameObject carrying two holder
            // components is therefore passed to BuildEntity twice with the same ID.
            if (monobehaviour is Svelto.ES.IEntityDescriptorHolder)
                _nodeEnginesRoot.BuildEntity(monobehaviour.gameObject.GetInstanceID(), monobehaviour.gameObject);
        }
    }

    /// <summary>
    /// Called after OnContextCreated. ErrorWindow is given the factory first, then initialization
    /// listeners such as the error dialogue bootstrapper are notified, and only then are the
    /// context's game objects built.
    /// </summary>
    void ICompositionRoot.OnContextInitialized()
    {
        ErrorWindow.Init(_gameObjectFactory);
        _contextNotifier.NotifyFrameworkInitialized();
        BuildGameObjects();
        // The cursor ends in the Locked state after these two assignments.
        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Fires every destruction listener registered during construction, including many weapon
    /// engines, the notice command handler and the error dialogue bootstrapper.
    /// </summary>
    void ICompositionRoot.OnContextDestroyed()
    {
        _contextNotifier.NotifyFrameworkDeinitialized();
    }

    /// <summary>
    /// Injection happens before the component reaches the legacy engines root. Engines that react
    /// to the new component therefore see its dependencies already filled.
    /// </summary>
    void IEntitySystemContext.AddComponent(IComponent Component)
    {
        container.Inject(Component);
        enginesRoot.AddComponent(Component);
    }

    /// <summary>
    /// Only removes the component from the legacy engines root; nothing is undone in the container.
    /// </summary>
    void IEntitySystemContext.RemoveComponent(IComponent Component)
    {
        enginesRoot.RemoveComponent(Component);
    }

    /// <summary>
    /// A MonoBehaviour that implements IComponent is both injected and registered with the legacy
    /// engines root through AddComponent. Any other MonoBehaviour is only injected.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(
        MonoBehaviour component)
    {
        if (component is IComponent)
        {
            ((IEntitySystemContext) this).AddComponent(component as IComponent);
            return;
        }
        container.Inject(component);
    }

    /// <summary>
    /// Removing a MonoBehaviour that is not an IComponent has no effect.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(
        MonoBehaviour component)
    {
        if (component is IComponent)
        {
            ((IEntitySystemContext) this).RemoveComponent(component as IComponent);
        }
    }

    /// <summary>
    /// Null until SetupContainer runs, so it is unusable in Init.
    /// </summary>
    public IContainer container { get; private set; }

    /// <summary>
    /// The legacy engines root, null until SetupEntitySystemLegacy runs. It is still null in
    /// SetUpContainerForContext, SetupNetworkContainerForContext and SetupTickablesForContext.
    /// </summary>
    protected IEnginesRoot enginesRoot { get; private set; }

    /// <summary>
    /// Called from OnContextInitialized after the initialization listeners. Overrides replace this
    /// single build unless they call the base method.
    /// </summary>
    public virtual void BuildGameObjects()
    {
        // The prefab name is not written literally; it comes from ResourceStrings for the given
        // key.
        _gameObjectFactory.Build(ResourceStrings.Lookup(-700068846));
    }

    /// <summary>
    /// Called inside SetupContainer after the core bindings of SetupSimulationEngine and before
    /// those of SetupSimulationEngine2.
    /// </summary>
    public abstract void SetUpContainerForContext();
    /// <summary>
    /// Called last in SetupContainer, after every binding made by this class.
    /// </summary>
    public abstract void SetupNetworkContainerForContext();
    /// <summary>
    /// Called at the end of SetupNodeEngines, after the shared tickables are added; enginesRoot
    /// does not exist yet at this point.
    /// </summary>
    public abstract void SetupTickablesForContext();
    /// <summary>
    /// Called near the end of SetupEntitySystemLegacy, after its engines are added and before the
    /// chat screen is registered.
    /// </summary>
    public abstract void SetUpEntitySystemForContextLegacy();
    /// <summary>
    /// Called at the end of SetupEntitySystem, after every node engine and observable link in this
    /// class is in place.
    /// </summary>
    public abstract void SetUpEntitySystemForContext();
    /// <summary>
    /// Called at the end of BuildClasses, after the notice and error dialogue listeners are
    /// registered.
    /// </summary>
    public abstract void BuildClassesForContext();

    protected void InitBase()
    {
    }

    protected abstract void Init(); //init all before any OnContextCreated call

    private void SetupMappingMonoToInterface()
    {
    }

    /// <summary>
    /// The factory and ticker are created before SetupSimulationEngine because that method binds
    /// these exact instances into the container.
    /// </summary>
    void SetupContainer()
    {
        // The container receives the shared notifier, so objects it builds can be tied to the same
        // initialization and destruction notifications.
        container = new ContextContainer(_contextNotifier);

        // The factory gets this object, which is the entity-system context, so objects it builds
        // can be registered through AddComponent.
        _gameObjectFactory = new GameObjectFactory(this);

        _tickEngine = new DefaultTicker();

        SetupSimulationEngine();
        SetUpContainerForContext();

        SetupSimulationEngine2();

        SetupNetworkContainerForContext();
    }

    /// <summary>
    /// Bind&lt;A&gt;().AsSingle&lt;B&gt;() maps a requested type to an implementation, and AsSingle
    /// with an argument registers that given object. BindSelf maps a type to itself. The method
    /// ends by creating the node engines root, which every later setup step needs.
    /// </summary>
    private void SetupSimulationEngine()
    {
        // The MonoBehaviour factory is constructed with this context, like the game object
        // factory.
        container.Bind<Svelto.Factories.IMonoBehaviourFactory>()
            .AsSingle<MonoBehaviourFactory>(new MonoBehaviourFactory(this));
        container.Bind<Svelto.Factories.IGameObjectFactory>().AsSingle<IGameObjectFactory>(_gameObjectFactory);
        // Binds this object so injected code that asks for IEntitySystemContext reaches
        // AddComponent and RemoveComponent here.
        container.Bind<IEntitySystemContext>().AsSingle<MainSimulation>(this);

        container.Bind<Svelto.Ticker.ITicker>().AsSingle<Svelto.Ticker.ITicker>(_tickEngine);
        container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
        container.Bind<IWorldGrid>().AsSingle<MachineGrid>();

        container.Bind<ICubeFactory>().AsSingle<CubeFactory>();

        container.Bind<ICursorMode>().AsSingle<CursorMode>();

        container.Bind<CommandFactory2>().AsSingle<Svelto.IoC.CommandFactory>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
        container.Bind<IPlayerLevel>().AsSingle<PlayerLevelService>();

        container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        container.Bind<IPlayerLevelData>().AsSingle<PlayerLevelDataProvider>();
        container.Bind<ITierData>().AsSingle<TierDataProvider>();

        container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
        container.Bind<IMachineTeleportAudio>().AsSingle<MachineTeleportAudioFabric>();

        container.Bind<MenuStateManager>().AsSingle<FlagListener>();

        container.Bind<ITotalRPEarned>().AsSingle<RpEarnedTracker>();

        container.Bind<IPlayerLevelAdvancementController>().AsSingle<LevelAdvancementController>();
        container.Bind<LocalServiceFactory>().AsSingle<ServiceRequestRegistry>();
        container.Bind<ModuleBase>().AsSingle<ListenerFactory>();
        container.Bind<RequestFactory>().AsSingle<AppServiceRequestFactory>();
        container.Bind<FriendsFactory>().AsSingle<GameViewFactory>();
        container.Bind<RequestFactoryProxy>().AsSingle<ServerRequestFactory>();
        container.Bind<NotificationSourceFactory>().AsSingle<NotificationSource>();
        container.Bind<ContextInterface>().AsSingle<ContextRegistrations>();
        container.Bind<IGroupSettingsStore>().AsSingle<AudioVolumeController>();
        container.Bind<IMapModeSource>().AsSingle<MapModeComponent>();
        container.Bind<IWeaponStats>().AsSingle<TimerStorage>();
        container.Bind<IBattleStatsSource>().AsSingle<BattleStatsModeComponent>();
        container.Bind<IInputCharacterSource>().AsSingle<CharacterInputComponent>();

        container.BindSelf<GameConfigService>();
        container.BindSelf<ContextProvider>();
        container.BindSelf<HudWaitTimeController>();
        container.BindSelf<CubeCatalog2>();
        container.BindSelf<HintController>();
        container.BindSelf<MachineBuilder3>();
        container.BindSelf<CubeGroupSelector>();
        container.BindSelf<CubeEffectsController>();
        container.BindSelf<CallbackRegistry>();
        container.BindSelf<EntityEventHub>();
        container.BindSelf<ShieldTargetRegistry>();
        container.BindSelf<TargetSelector>();
        container.BindSelf<EntityDispatcher>();
        container.BindSelf<TargetTracker>();
        container.BindSelf<SimulationStateService>();
        container.BindSelf<SimulationSettings>();
        container.BindSelf<MachineTeleporter>();
        container.BindSelf<BonusCubeTicker>();
        container.BindSelf<AutoQuitTicker>();
        container.BindSelf<GridPersistence>();
        container.BindSelf<TimedEffectScheduler>();
        container.BindSelf<BonusModifierService>();
        container.BindSelf<PlayerClass>();
        container.BindSelf<MachineBuilder2>();
        container.BindSelf<WorldSwitcher>();
        container.BindSelf<DriveOptions>();
        container.BindSelf<GuiScreenManager>();
        container.BindSelf<CrosshairController2>();
        container.BindSelf<SimulationEventRelay>();
        container.BindSelf<SimulationDataCache>();
        container.BindSelf<PlayerCountSoundHandler>();
        container.BindSelf<CombatEventHub>();
        container.BindSelf<GameModeTracker>();
        container.BindSelf<OptionsSubmitter>();
        container.BindSelf<CubeCatalog>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<VisibleOnScreenManager>();
        container.BindSelf<BlurEffectToggle>();
        container.BindSelf<AudioVolumeSettings>();
        container.BindSelf<AudioSettings>();
        container.BindSelf<CubePrefabProvider>();
        container.BindSelf<ProfanityFilter>();
        container.BindSelf<EventBus>();
        container.BindSelf<MinimapEngine>();
        container.BindSelf<CubeEnemyRadarNotifier>();
        container.BindSelf<CubeRadarTracker>();
        container.BindSelf<JammerManager>();
        container.BindSelf<LocalPlayerHealthPresenter>();
        container.BindSelf<SwayController>();
        container.BindSelf<AerofoilController>();
        container.BindSelf<BladeController>();
        container.BindSelf<MachineSetup>();
        container.BindSelf<PlayerViewEngine>();
        // RotorRegistry requests are served by PlayerViewEngine, which is also bound to itself on
        // the line above.
        container.Bind<RotorRegistry>().AsSingle<PlayerViewEngine>();
        container.BindSelf<ICubeLoader>();
        container.BindSelf<ApplicationEvents>();
        container.BindSelf<PlayerMachineLoader>();
        container.BindSelf<MachineHealthBarController>();
        container.BindSelf<ActiveCubeTracker>();
        container.BindSelf<HeadLightEngine>();
        container.BindSelf<ProjectileRegistry>();
        container.BindSelf<FloatPairBroadcaster>();
        container.BindSelf<HitDispatcher>();
        container.BindSelf<ImpactEffectSpawner>();
        container.BindSelf<HealthService>();
        container.BindSelf<EventBusService>();
        container.BindSelf<Simulation.LockOnNotifierEngine>();
        container.BindSelf<WeatherNotifier>();
        container.BindSelf<AltimeterManager>();
        container.BindSelf<GroundHeight>();
        container.BindSelf<SaveStateService>();
        container.BindSelf<ServerReconciliationSystem>();
        container.BindSelf<AlignmentRectifierEffectController>();
        container.BindSelf<IEntityFactory>();
        container.BindSelf<GameSessionState>();
        container.BindSelf<SimulationEntityRegistry>();
        container.BindSelf<AbilityService>();
        container.BindSelf<CubeCountTracker>();
        container.BindSelf<RadarSpottingTracker>();
        container.BindSelf<ShieldEventSource>();
        container.BindSelf<SimulationObserver>();
        container.BindSelf<SimulationStatsCollector>();
        container.BindSelf<HudNotifier>();
        container.BindSelf<IViewRegistry>();
        container.BindSelf<DamageHandler>();
        container.BindSelf<TransformChangedNotifier>();
        container.BindSelf<QuitNotifier>();
        container.BindSelf<EventBroadcaster>();
        container.BindSelf<BoolEventSource>();
        container.BindSelf<HUDPracticeHighScorePresenter>();
        container.BindSelf<HUDPracticeKillsPresenter>();
        container.BindSelf<GameObjectBroadcaster>();
        container.BindSelf<OverclockNotifier>();
        container.BindSelf<PhysicsEngine>();
        container.BindSelf<Simulation.MachineSpawnEffect>();
        container.BindSelf<GameEndState>();
        container.BindSelf<LevelStatsReporter>();
        container.BindSelf<FrameRateSettings>();
        container.BindSelf<Simulation.LockedOnEffectPresenter>();
        container.BindSelf<ModuleCooldownEngine>();
        container.BindSelf<ShieldPlacementEngine>();
        container.BindSelf<EntityMotionEngine>();
        container.BindSelf<TeleportController>();
        container.BindSelf<CloakEngine>();
        container.BindSelf<WeaponZoomEngine>();
        container.BindSelf<PlayerFadeService>();
        container.BindSelf<ModuleEvents>();
        container.BindSelf<ModuleEventListener>();
        container.BindSelf<ModuleEventDispatcher>();
        container.BindSelf<IEventDispatcher>();
        // Build<IEventDispatcher> runs while bindings are still being made, so the
        // IEventDispatcher binding on the previous line must stay before this one.
        container.Bind<GameEventObserver>().AsSingle<GameEventObserver>(new GameEventObserver(container.Build<IEventDispatcher>()));
        container.BindSelf<CubeDestroyedSfxPlayer>();
        container.BindSelf<MaterialTinter>();
        container.BindSelf<GameTimeProvider>();
        container.BindSelf<ProjectilePoolService>();
        container.BindSelf<Simulation.LaserProjectileObjectPool>();
        container.BindSelf<Simulation.PlasmaProjectileObjectPool>();
        container.BindSelf<Simulation.NanoProjectileObjectPool>();
        container.BindSelf<Simulation.AeroflakProjectileObjectPool>();
        container.BindSelf<Simulation.RocketLauncherProjectileObjectPool>();
        container.BindSelf<DamageIndicatorArrowPool>();
        container.BindSelf<ProjectileSpawner>();
        container.BindSelf<ShieldEntityFactory>();
        // IShieldEntityPool requests are served by ShieldEntityFactory, which is also bound to
        // itself just above.
        container.Bind<IShieldEntityPool>().AsSingle<ShieldEntityFactory>();
        container.BindSelf<WeaponStatsProvider>();
        container.BindSelf<ShipModuleBuilder>();
        container.BindSelf<ChatPresenter>();
        container.BindSelf<RemoteSettings>();
        container.BindSelf<ApplicationModel>();
        container.BindSelf<ConsoleCommandRegistry>();
        container.BindSelf<UnitCollection>();
        container.BindSelf<ChatMessageSender>();
        container.BindSelf<ChatHistory>();
        container.BindSelf<ChatScreen>();
        container.BindSelf<RemoteSettings>();
        container.BindSelf<ChatCommandHandler>();
        container.BindSelf<AudioService>();
        container.BindSelf<ModuleStateController>();
        container.BindSelf<WeaponSubCategoryUtility>();
        container.BindSelf<WeaponSwitchAudioHandler>();
        container.BindSelf<Simulation.StopNanoBeamObservable>();
        container.BindSelf<Simulation.LockOnStateObservable>();
        container.BindSelf<BoosterStatsProvider>();
        container.Bind<ContextFactory>().AsSingle<AtaRequestFactoryProvider>();
        container.Bind<ServiceRequestProvider>().AsSingle<RequestRelations>();
        container.Bind<AtaDependencyContainer>().AsSingle<AtaContainer>();

        // These three objects are created by hand and bound as given instances. Injected classes
        // and the engines wired in SetupEntitySystem then share one object of each type.
        _audioLocator = new AudioLocator();
        container.Bind<AudioLocator>().AsSingle<AudioLocator>(_audioLocator);
        _firingObservable = new FiringObservable();
        container.Bind<FiringObservable>().AsSingle<FiringObservable>(_firingObservable);
        _playerIdObservable = new IntObservable();
        container.Bind<IntObservable>().AsSingle<IntObservable>(_playerIdObservable);

        // This EnginesRoot is ticked directly by the ticker and then wrapped. The wrapper is bound
        // and stored so node engines and scene entities go through it.
        var entityEnginesRoot = new Svelto.ES.EnginesRoot();

        _tickEngine.Add(entityEnginesRoot);
        _nodeEnginesRoot = new Svelto.ES.UnityEnginesRoot(entityEnginesRoot);
        container.Bind<Svelto.ES.UnityEnginesRoot>().AsSingle<Svelto.ES.UnityEnginesRoot>(_nodeEnginesRoot);
    }

    /// <summary>
    /// Registered after SetUpContainerForContext has run, unlike the bindings of
    /// SetupSimulationEngine.
    /// </summary>
    private void SetupSimulationEngine2()
    {
        container.BindSelf<KeyedRegistry>();
        container.BindSelf<IntCounterMap>();
        container.BindSelf<NameIdRegistry>();
        container.BindSelf<TargetRegistry>();
        container.BindSelf<TargetHierarchyMap>();
        container.BindSelf<TargetRegistry2>();
        container.BindSelf<BoardService>();
        container.BindSelf<RigidbodyRegistry>();
        container.BindSelf<ComponentAssignService>();
        container.BindSelf<WeaponRaycastContainer>();
        container.BindSelf<TargetViewRegistry>();
        container.BindSelf<PendingQueues>();
        container.BindSelf<MachineUpdaterRegistry>();
        container.BindSelf<BattleTimerController>();
        container.BindSelf<LobbyStartCountdown>();
        container.BindSelf<ObjectIdRegistry>();
        container.BindSelf<PlayerStateReceiver>();
    }

    /// <summary>
    /// Each object resolved here is added to the ticker. The derived context's tickables are added
    /// only after all of these.
    /// </summary>
    void SetupNodeEngines()
    {
        // PauseMenuTrigger is not resolved from the container; it is created directly with the
        // container's GuiScreenManager.
        _tickEngine.Add(new PauseMenuTrigger(container.Build<GuiScreenManager>()));
        _tickEngine.Add(container.Build<HintController>());
        _tickEngine.Add(container.Build<GameModeTracker>());
        _tickEngine.Add(container.Build<BonusCubeTicker>());
        _tickEngine.Add(container.Build<AutoQuitTicker>());
        _tickEngine.Add(container.Build<BonusModifierService>());
        _tickEngine.Add(container.Build<ActiveCubeTracker>());
        _tickEngine.Add(container.Build<HeadLightEngine>());
        _tickEngine.Add(container.Build<SwayController>());
        _tickEngine.Add(container.Build<TimedEffectScheduler>());
        _tickEngine.Add(container.Build<TargetTracker>());
        _tickEngine.Add(container.Build<JammerManager>());
        _tickEngine.Add(container.Build<GameTimeProvider>());
        var bladeController = container.Build<BladeController>();
        _tickEngine.Add(bladeController);
        var machineSetup = container.Build<MachineSetup>();
        _tickEngine.Add(machineSetup);
        var playerViewEngine = container.Build<PlayerViewEngine>();
        _tickEngine.Add(playerViewEngine);
        var eventBusService = container.Build<EventBusService>();
        _tickEngine.Add(eventBusService);
        var lockedOnEffectPresenter = container.Build<Simulation.LockedOnEffectPresenter>();
        _tickEngine.Add(lockedOnEffectPresenter);
        _tickEngine.Add(container.Build<HudNotifier>());

        SetupTickablesForContext();
    }

    /// <summary>
    /// Connects node engines to each other by handing the same observable object, or an observer
    /// wrapped around it, to several constructors. Each connection exists only through that shared
    /// instance. Most engines follow one pattern: they are constructed or resolved, injected, added
    /// to the node engines root, and then, as needed, ticked and registered as destruction
    /// listeners.
    /// </summary>
    void SetupEntitySystem()
    {
        // Both of these are resolved from the container. Classes injected elsewhere can therefore
        // receive the same lock-on and stop-nano-beam observables used by the engines below.
        var stopNanoBeamObservable = container.Build<Simulation.StopNanoBeamObservable>();
        var lockOnStateObservable = container.Build<Simulation.LockOnStateObservable>();
        // weaponSubCategoryObservable also reaches WeaponDestroyedSignal, and
        // weaponSubCategoryObservable2 also reaches WeaponSubCategoryObserver. WeaponFiringEngine
        // receives both observables. The signal and the observer go to WeaponSwitchEngine and
        // LockOnEngine.
        var weaponSubCategoryObservable = new WeaponSubCategoryObservable();
        var weaponSubCategoryObservable2 = new WeaponSubCategoryObservable2();
        var weaponDestroyedSignal = new WeaponDestroyedSignal(weaponSubCategoryObservable);
        var weaponSubCategoryObserver = new WeaponSubCategoryObserver(weaponSubCategoryObservable2);

        // Engines that take constructor arguments are created with new and then passed to Inject,
        // which fills their dependencies and returns the same engine. Engines without arguments
        // are resolved with Build instead.
        var weaponSwitchEngine = container.Inject<WeaponSwitchEngine>(new WeaponSwitchEngine(weaponDestroyedSignal, weaponSubCategoryObserver));
        _contextNotifier.AddFrameworkDestructionListener(weaponSwitchEngine);
        _nodeEnginesRoot.AddEngine(weaponSwitchEngine);
        // WeaponSwitchEngine is also a component of the legacy engines root. That is why
        // SetupEntitySystemLegacy must have created enginesRoot before this method runs.
        enginesRoot.AddComponent(weaponSwitchEngine);

        var weaponSetupEngine = container.Inject<WeaponSetupEngine>(new WeaponSetupEngine());
        _nodeEnginesRoot.AddEngine(weaponSetupEngine);

        var moduleCooldownEngine = container.Build<ModuleCooldownEngine>();
        _nodeEnginesRoot.AddEngine(moduleCooldownEngine);
        _tickEngine.Add(moduleCooldownEngine);
        _contextNotifier.AddFrameworkDestructionListener(moduleCooldownEngine);

        var shieldPlacementEngine = container.Build<ShieldPlacementEngine>();
        _nodeEnginesRoot.AddEngine(shieldPlacementEngine);
        _contextNotifier.AddFrameworkDestructionListener(shieldPlacementEngine);

        var entityMotionEngine = container.Build<EntityMotionEngine>();
        _nodeEnginesRoot.AddEngine(entityMotionEngine);
        _tickEngine.Add(entityMotionEngine);

        var teleportController = container.Build<TeleportController>();
        _nodeEnginesRoot.AddEngine(teleportController);
        _contextNotifier.AddFrameworkDestructionListener(teleportController);

        var cloakEngine = container.Build<CloakEngine>();
        _nodeEnginesRoot.AddEngine(cloakEngine);

        var weaponFiringEngine = container.Inject<WeaponFiringEngine>(new WeaponFiringEngine(weaponSubCategoryObservable, weaponSubCategoryObservable2));
        _nodeEnginesRoot.AddEngine(weaponFiringEngine);

        // floatObservable goes to RefillBonusEngine, and the observer built on it goes to
        // WeaponEnergyDrainEngine. This is the only link between these two engines in this method.
        var floatObservable = new FloatObservable();
        var floatObserver = new FloatObserver(floatObservable);
        var refillBonusEngine = container.Inject<RefillBonusEngine>(new RefillBonusEngine(floatObservable));
        _nodeEnginesRoot.AddEngine(refillBonusEngine);
        _tickEngine.Add(refillBonusEngine);

        // weaponFiredObservable is passed directly to the laser, plasma, rail, aeroflak, rocket
        // launcher and Tesla ram engines. WeaponEnergyDrainEngine receives only an observer
        // wrapped around it.
        var weaponFiredObservable = new Simulation.WeaponFiredObservable();
        // firingInfoObserver wraps the container-bound firing observable. WeaponReadyEngine,
        // WeaponNoFireEngine, TeslaRamEngine and NanoBeamController all get this single observer
        // instance.
        var firingInfoObserver = new FiringInfoObserver(_firingObservable);
        // PlayerIdEventBus wraps the container-bound player id observable and is handed only to
        // RocketLauncherProjectileEngine.
        var playerIdEventBus = new PlayerIdEventBus(_playerIdObservable);

        var weaponEnergyDrainEngine = container.Inject<WeaponEnergyDrainEngine>(new WeaponEnergyDrainEngine(
                            new Simulation.WeaponFiredObserver(weaponFiredObservable), floatObserver));
        _nodeEnginesRoot.AddEngine(weaponEnergyDrainEngine);
        _tickEngine.Add(weaponEnergyDrainEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponEnergyDrainEngine);

        // firePressedObservable goes to MachineInputEngine, AutoAimEngine and TeslaRamEngine.
        // WeaponCooldownEngine gets an observer wrapped around it.
        var firePressedObservable = new Simulation.FirePressedObservable();
        var machineInputEngine = container.Inject<MachineInputEngine>(new MachineInputEngine(firePressedObservable));
        _nodeEnginesRoot.AddEngine(machineInputEngine);
        _tickEngine.Add(machineInputEngine);

        var weaponInitEngine = container.Inject<WeaponInitEngine>(new WeaponInitEngine());
        _nodeEnginesRoot.AddEngine(weaponInitEngine);

        var weaponStatsLoader = container.Inject<WeaponStatsLoader>(new WeaponStatsLoader());
        _nodeEnginesRoot.AddEngine(weaponStatsLoader);
        _contextNotifier.AddFrameworkDestructionListener(weaponStatsLoader);

        // WeaponCooldownEngine receives weaponReadyObservable itself, while WeaponReadyEngine gets
        // the observer built on it here.
        var weaponReadyObservable = new Simulation.WeaponReadyObservable();
        var weaponReadyEngine = container.Inject<WeaponReadyEngine>(new WeaponReadyEngine(
                            new Simulation.WeaponReadyObserver(weaponReadyObservable), firingInfoObserver));
        _nodeEnginesRoot.AddEngine(weaponReadyEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponReadyEngine);

        var targetingLaserEngine = container.Inject<TargetingLaserEngine>(new TargetingLaserEngine());
        _nodeEnginesRoot.AddEngine(targetingLaserEngine);
        _tickEngine.Add(targetingLaserEngine);

        var targetingEngine = container.Inject<TargetingEngine>(new TargetingEngine());
        _nodeEnginesRoot.AddEngine(targetingEngine);
        _tickEngine.Add(targetingEngine);

        var autoAimEngine = container.Inject<AutoAimEngine>(new AutoAimEngine(firePressedObservable));
        _nodeEnginesRoot.AddEngine(autoAimEngine);
        _contextNotifier.AddFrameworkDestructionListener(autoAimEngine);

        // WeaponCooldownEngine receives this observable, and WeaponNoFireEngine gets an observer
        // wrapped around it.
        var weaponNoFireObservable = new Simulation.WeaponNoFireObservable();
        var weaponCooldownEngine = container.Inject<WeaponCooldownEngine>(new WeaponCooldownEngine(weaponReadyObservable,
                                                                              weaponNoFireObservable,
                                                                              new Simulation.FirePressedObserver(firePressedObservable)));
        _nodeEnginesRoot.AddEngine(weaponCooldownEngine);
        _tickEngine.Add(weaponCooldownEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponCooldownEngine);

        var weaponAccuracyEngine = container.Inject<WeaponAccuracyEngine>(new WeaponAccuracyEngine());
        _nodeEnginesRoot.AddEngine(weaponAccuracyEngine);
        _tickEngine.Add(weaponAccuracyEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponAccuracyEngine);

        var weaponNoFireEngine = container.Inject<WeaponNoFireEngine>(new WeaponNoFireEngine(
                            new Simulation.WeaponNoFireObserver(weaponNoFireObservable), firingInfoObserver));
        _nodeEnginesRoot.AddEngine(weaponNoFireEngine);
        _tickEngine.Add(weaponNoFireEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponNoFireEngine);

        var laserShotEngine = container.Inject<LaserShotEngine>(new LaserShotEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(laserShotEngine);

        var plasmaShootingEngine = container.Inject<PlasmaShootingEngine>(new PlasmaShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(plasmaShootingEngine);

        var railShootingEngine = container.Inject<RailShootingEngine>(new RailShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(railShootingEngine);

        var aeroflakShootingEngine = container.Inject<AeroflakShootingEngine>(new AeroflakShootingEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(aeroflakShootingEngine);

        var rocketLauncherEngine = container.Inject<RocketLauncherEngine>(new RocketLauncherEngine(weaponFiredObservable,
                                                                              new Simulation.LockOnStateObserver(lockOnStateObservable)));
        _nodeEnginesRoot.AddEngine(rocketLauncherEngine);
        _tickEngine.Add(rocketLauncherEngine);

        var shootingAfterEffectsEngine = container.Inject<ShootingAfterEffectsEngine>(new ShootingAfterEffectsEngine());
        _nodeEnginesRoot.AddEngine(shootingAfterEffectsEngine);

        var projectileHitEngine = container.Inject<ProjectileHitEngine>(new ProjectileHitEngine());
        _nodeEnginesRoot.AddEngine(projectileHitEngine);
        _tickEngine.Add(projectileHitEngine);

        _nodeEnginesRoot.AddEngine(container.Inject<ProjectileDamageEngine>(new ProjectileDamageEngine()));

        var projectileEngine = container.Inject<ProjectileEngine>(new ProjectileEngine());
        _nodeEnginesRoot.AddEngine(projectileEngine);
        _tickEngine.Add(projectileEngine);

        var plasmaProjectileEngine = container.Inject<PlasmaProjectileEngine>(new PlasmaProjectileEngine());
        _nodeEnginesRoot.AddEngine(plasmaProjectileEngine);
        _tickEngine.Add(plasmaProjectileEngine);

        var aeroflakProjectileEngine = container.Inject<AeroflakProjectileEngine>(new AeroflakProjectileEngine());
        _nodeEnginesRoot.AddEngine(aeroflakProjectileEngine);
        _tickEngine.Add(aeroflakProjectileEngine);

        var machineShootEngine = container.Inject<MachineShootEngine>(new MachineShootEngine());
        _nodeEnginesRoot.AddEngine(machineShootEngine);

        var shotRecoilEngine = container.Inject<ShotRecoilEngine>(new ShotRecoilEngine());
        _nodeEnginesRoot.AddEngine(shotRecoilEngine);

        var muzzleFlashEngine = container.Inject<MuzzleFlashEngine>(new MuzzleFlashEngine());
        _nodeEnginesRoot.AddEngine(muzzleFlashEngine);

        var shotAudioEngine = container.Inject<ShotAudioEngine>(new ShotAudioEngine());
        _nodeEnginesRoot.AddEngine(shotAudioEngine);

        // Every weapon effects engine gets its own ActionHub, but all of those hubs wrap the one
        // shared AudioLocator.
        var laserWeaponEffectsEngine = container.Inject<LaserWeaponEffectsEngine>(new LaserWeaponEffectsEngine(new ActionHub(_audioLocator)));
        _nodeEnginesRoot.AddEngine(laserWeaponEffectsEngine);

        var plasmaWeaponEffectsEngine = container.Inject<PlasmaWeaponEffectsEngine>(new PlasmaWeaponEffectsEngine(new ActionHub(_audioLocator)));
        _nodeEnginesRoot.AddEngine(plasmaWeaponEffectsEngine);

        var aeroflakWeaponEffectsEngine = container.Inject<AeroflakWeaponEffectsEngine>(new AeroflakWeaponEffectsEngine(new ActionHub(_audioLocator)));
        _nodeEnginesRoot.AddEngine(aeroflakWeaponEffectsEngine);

        var laserTrailEngine = container.Inject<LaserTrailEngine>(new LaserTrailEngine());
        _nodeEnginesRoot.AddEngine(laserTrailEngine);
        _tickEngine.Add(laserTrailEngine);

        var weaponDamageBuffEngine = container.Inject<WeaponDamageBuffEngine>(new WeaponDamageBuffEngine());
        _nodeEnginesRoot.AddEngine(weaponDamageBuffEngine);

        var weaponZoomEngine = container.Build<WeaponZoomEngine>();
        _nodeEnginesRoot.AddEngine(weaponZoomEngine);

        var railProjectileTrailEngine = container.Inject<RailProjectileTrailEngine>(new RailProjectileTrailEngine());
        _nodeEnginesRoot.AddEngine(railProjectileTrailEngine);
        _tickEngine.Add(railProjectileTrailEngine);

        var nanoProjectileEngine = container.Inject<NanoProjectileEngine>(new NanoProjectileEngine());
        _nodeEnginesRoot.AddEngine(nanoProjectileEngine);
        _tickEngine.Add(nanoProjectileEngine);

        _nodeEnginesRoot.AddEngine(container.Inject<RailWeaponEffectsEngine>(new RailWeaponEffectsEngine(new ActionHub(_audioLocator))));

        var rocketLauncherProjectileEngine = container.Inject<RocketLauncherProjectileEngine>(new RocketLauncherProjectileEngine(playerIdEventBus));
        _nodeEnginesRoot.AddEngine(rocketLauncherProjectileEngine);
        _tickEngine.Add(rocketLauncherProjectileEngine);

        var seekerProjectileEngine = container.Inject<SeekerProjectileEngine>(new SeekerProjectileEngine());
        _nodeEnginesRoot.AddEngine(seekerProjectileEngine);
        _tickEngine.Add(seekerProjectileEngine);

        // LockOnEngine receives the lock-on state observable itself, while RocketLauncherEngine
        // above was given only an observer on it.
        var lockOnEngine = container.Inject<LockOnEngine>(new LockOnEngine(lockOnStateObservable, weaponDestroyedSignal, weaponSubCategoryObserver));
        _nodeEnginesRoot.AddEngine(lockOnEngine);
        _tickEngine.Add(lockOnEngine);

        var teslaRamEngine = container.Inject<TeslaRamEngine>(new TeslaRamEngine(weaponFiredObservable, firePressedObservable, firingInfoObserver));
        _nodeEnginesRoot.AddEngine(teslaRamEngine);
        _tickEngine.Add(teslaRamEngine);
        _contextNotifier.AddFrameworkDestructionListener(teslaRamEngine);

        _nodeEnginesRoot.AddEngine(container.Inject<TeslaRamEffectsEngine>(new TeslaRamEffectsEngine(new ActionHub(_audioLocator))));

        // The stop-nano-beam observable resolved at the start of this method reaches engines here
        // only through this observer.
        var nanoBeamController = container.Inject<NanoBeamController>(new NanoBeamController(
                            new Simulation.StopNanoBeamObserver(stopNanoBeamObservable), firingInfoObserver));
        _nodeEnginesRoot.AddEngine(nanoBeamController);
        _tickEngine.Add(nanoBeamController);
        _contextNotifier.AddFrameworkDestructionListener(nanoBeamController);

        var nanoCrosshairEngine = container.Inject<NanoCrosshairEngine>(new NanoCrosshairEngine());
        _nodeEnginesRoot.AddEngine(nanoCrosshairEngine);
        _tickEngine.Add(nanoCrosshairEngine);

        SetUpEntitySystemForContext();
    }

    /// <summary>
    /// Creates the legacy engines root first, because every later step here and the
    /// WeaponSwitchEngine registration in SetupEntitySystem use it. Objects may be added as
    /// engines, as components, or as both. They are also ticked where they need per-frame updates.
    /// </summary>
    void SetupEntitySystemLegacy()
    {
        enginesRoot = new Svelto.ES.Legacy.EnginesRoot();

        // The cursor mode resolved here is handed to the character input plugin, so that plugin
        // and the container share the binding for ICursorMode.
        var cursorMode = container.Build<ICursorMode>();
        var serviceRequestFactory = container.Build<IServiceRequestFactory>();
        _guiScreenManager = container.Build<GuiScreenManager>();

        // InputEngine gets the drive options and a fixed array of four input plugins in the order
        // listed.
        var inputEngine = new InputEngine(
            container.Build<DriveOptions>(),
            new IInputPlugin[]
            {
                new CharacterInputPlugin(cursorMode),
                new InputEventRouter(),
                new MouseInputPlugin(),
                new EditingInputPlugin(),
            }
        );

        enginesRoot.AddEngine(inputEngine);
        _tickEngine.Add(inputEngine);
        
        var serverReconciliationSystem = container.Build<ServerReconciliationSystem>();
        enginesRoot.AddEngine(serverReconciliationSystem);
        _tickEngine.Add(serverReconciliationSystem);

        enginesRoot.AddEngine(new WorldSwitchRunner(container.Build<IDispatchWorldSwitching>()));

        // PlayerClass is added only as a component, not as an engine, and is not ticked.
        enginesRoot.AddComponent(container.Build<PlayerClass>());

        // SaveStateService is added as an engine and as a component, and it is also ticked.
        var saveStateService = container.Build<SaveStateService>();
        enginesRoot.AddEngine(saveStateService);
        _tickEngine.Add(saveStateService);
        enginesRoot.AddComponent(saveStateService);

        // AerofoilController is ticked and added as a component but is not added as an engine.
        var aerofoilController = container.Build<AerofoilController>();
        _tickEngine.Add(aerofoilController);
        enginesRoot.AddComponent(aerofoilController);

        var physicsEngine = container.Build<PhysicsEngine>();
        enginesRoot.AddEngine(physicsEngine);
        _tickEngine.Add(physicsEngine);

        var serviceRequestEngine = new ServiceRequestEngine(serviceRequestFactory);
        enginesRoot.AddEngine(serviceRequestEngine);
        _tickEngine.Add(serviceRequestEngine);

        var moduleEngine = container.Inject<ModuleEngine>(new ModuleEngine());
        enginesRoot.AddEngine(moduleEngine);

        // Unlike its neighbours, this engine goes to the node engines root, which already exists
        // because SetupContainer created it earlier.
        _wheelPhysicsEngine = container.Inject<WheelPhysicsEngine>(new WheelPhysicsEngine());
        _nodeEnginesRoot.AddEngine(_wheelPhysicsEngine);
        _tickEngine.Add(_wheelPhysicsEngine);

        var accumulatorEngine = container.Inject<AccumulatorEngine>(new AccumulatorEngine());
        enginesRoot.AddEngine(accumulatorEngine);
        _tickEngine.Add(accumulatorEngine);

        SetUpEntitySystemForContextLegacy();

        // Runs after the derived hook, so the chat screen is registered after whatever the derived
        // context set up in SetUpEntitySystemForContextLegacy.
        _guiScreenManager.RegisterScreens(new ChatScreen[] { container.Build<ChatScreen>() });
    }

    /// <summary>
    /// Most results are discarded. These objects are built only so that their construction and
    /// injection happen now, before the context is created. The exceptions are the two listeners
    /// kept in fields and the frame rate settings, which are loaded straight away.
    /// </summary>
    private void BuildClasses()
    {
        container.Build<SimulationDataCache>();
        container.Build<PlayerCountSoundHandler>();
        container.Build<MachineHealthBarController>();
        container.Build<GridPersistence>();
        container.Build<SimulationStatsCollector>();
        container.Build<LevelStatsReporter>();
        container.Build<CubeDestroyedSfxPlayer>();
        container.Build<ProjectilePoolService>();
        // Load is called at once on the resolved settings, before the context is created.
        var frameRateSettings = container.Build<FrameRateSettings>();
        frameRateSettings.Load();
        container.Build<GameSessionState>();
        container.Inject<ShipModuleBuilder>(new ShipModuleBuilder());
        // The handler is kept in a field and registered for destruction, so OnContextDestroyed
        // reaches it.
        _noticeCommandHandler = container.Inject<NoticeCommandHandler>(new NoticeCommandHandler());
        _contextNotifier.AddFrameworkDestructionListener(_noticeCommandHandler);
        // Registered for initialization as well as destruction. Its initialization callback fires
        // later, from OnContextInitialized, once the whole graph exists.
        _errorDialogueBootstrapper = container.Inject<ErrorDialogueBootstrapper>(new ErrorDialogueBootstrapper());
        _contextNotifier.AddFrameworkInitializationListener(_errorDialogueBootstrapper);
        _contextNotifier.AddFrameworkDestructionListener(_errorDialogueBootstrapper);
        container.Inject<WeaponSwitchAudioHandler>(new WeaponSwitchAudioHandler());
        // PlayerMachineLoader is built after every other class in this method and just before the
        // derived hook.
        container.Build<PlayerMachineLoader>();

        BuildClassesForContext();
    }
}
