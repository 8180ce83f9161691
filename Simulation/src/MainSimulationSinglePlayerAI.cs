/*
 * Configures the dependency container and engine root for a single-player match against AI by
 * filling in the MainSimulation hooks. Bindings are registered first: general services here,
 * network services in their own hook. The legacy entity setup then injects engines and adds them
 * to enginesRoot, and to _tickEngine where they need per-frame updates. After that, prefabs and
 * presenters are built and the listed classes are resolved. The network bootstrap waits for an
 * idle callback from the IAnimatedPanel binding, so it starts only after that callback fires.
 */
using UnityEngine;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Mothership;

using System.Linq;
using Simulation;

public sealed class MainSimulationSinglePlayerAI : MainSimulation
{
    public MainSimulationSinglePlayerAI()
    {
        
    }

    protected override void Init()
    {
        
    }

    /// <summary>
    /// Bind&lt;T&gt;().AsSingle&lt;U&gt;() maps a type to one shared implementation, and BindSelf
    /// registers a type under itself. The Build and Inject calls later in this class resolve
    /// through these bindings, so CharacterInput, WorldSwitchGate and the classes built in
    /// BuildClassesForContext come from here.
    /// </summary>
    public override void SetUpContainerForContext()
    {
        container.BindSelf<WorldSwitchGate>();
        container.BindSelf<MachineSpawnService>();
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>();
        container.Bind<IBoolEventSource>().AsSingle<TimedEventNotifier>();
        container.Bind<IPlayerBuffs>().AsSingle<StartupLogger>();
        container.Bind<IServiceRequestFactory>().AsSingle<PingRelationsInstaller>();
        container.Bind<IIntEventSource>().AsSingle<GameEventRelay>();
        container.Bind<IUiLabelAnimator>().AsSingle<PlayerLabelUpdater>();
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
        container.BindSelf<OverclockerGraphicalEffects>();
        container.Bind<IOverclockLevelListener>().AsSingle<OverclockLevelController>();
        container.BindSelf<CubeWeightReporter>();
        container.BindSelf<UnitSpawner>();
        container.BindSelf<BattleTimerStarter>();
        container.BindSelf<MachineDestructionHandler>();
        container.BindSelf<SpectatorHintRotator>();
        container.BindSelf<RespawnViewController>();
        container.BindSelf<ResourceLedger>();
        container.BindSelf<PlayerMachineSpawner>();
        container.BindSelf<CharacterInput>();
        container.BindSelf<CharacterInputComponent2>();
        container.BindSelf<ProgressNotifier>();
        container.BindSelf<PingEventBus>();
        container.BindSelf<PingBroadcaster>();
        container.BindSelf<GameObjectNotifier>();
        container.Bind<IInjectableFactory>().AsSingle<ProviderFactory>();
        container.Bind<IRelationFactory>().AsSingle<ServiceRelationFactory>();
        container.Bind<IDataSource>().AsSingle<SinglePlayerListenerFactory>();
        container.Bind<MainMenuController>().AsSingle<MainMenuView>();        
        container.Bind<ChatPresenterBase>().AsSingle<SessionStateHandler>();

    }
    
    /// <summary>
    /// These are the network-layer bindings. The same container is passed to NetworkBootstrap2 when
    /// it is created in BuildClassesForContext.
    /// </summary>
    public override void SetupNetworkContainerForContext()
    {
	    container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher4>();
	    container.Bind<NetworkEventDispatcher3>().AsSingle<NetworkSessionImpl>();
	    container.Bind<SpawningPointProvider>().AsSingle<SpawnPointAllocator>();
	    container.Bind<IServerTimeClient>().AsSingle<UnityServerTime>();
	}

    /// <summary>
    /// Left empty: engines that need ticking are added to _tickEngine in
    /// SetUpEntitySystemForContextLegacy instead.
    /// </summary>
    public override void SetupTickablesForContext()
    {
    }

    public override void SetUpEntitySystemForContext()
    {
    }

    /// <summary>
    /// Each engine is created with new and passed through container.Inject, so its injected members
    /// are set before AddEngine hands it to enginesRoot. Only the engines also added to _tickEngine
    /// get per-frame ticks. MapPingController2 and MiniMapPingEngine3 are added to enginesRoot
    /// only.
    /// </summary>
    public override void SetUpEntitySystemForContextLegacy()
    {
        _guiScreenManager.RegisterScreens(new IGuiScreen[1]
        {
            container.Build<IPauseMenuController>() as IGuiScreen
        });

        MapPingController2 mapPingController2 =
            container.Inject(new MapPingController2());
        
        enginesRoot.AddEngine(mapPingController2);
        
        MapEngine mapEngine = container.Inject(new MapEngine());
        
        enginesRoot.AddEngine(mapEngine);
        _tickEngine.Add(mapEngine);
        
        UnitEngine unitEngine = container.Inject(new UnitEngine());
        
        enginesRoot.AddEngine(unitEngine);
        _tickEngine.Add(unitEngine);

        MiniMapPingEngine3 miniMapPingEngine3 = container.Inject(new MiniMapPingEngine3());
        
        enginesRoot.AddEngine(miniMapPingEngine3);
        
        PingIndicatorEngine pingIndicatorEngine = container.Inject(new PingIndicatorEngine());
        
        enginesRoot.AddEngine(pingIndicatorEngine);
        _tickEngine.Add(pingIndicatorEngine);
        
        MiniMapPingEngine2 miniMapPingEngine2 = container.Inject(new MiniMapPingEngine2());
        
        enginesRoot.AddEngine(miniMapPingEngine2);
        _tickEngine.Add(miniMapPingEngine2);

        MiniMapPingEngine miniMapPingEngine = container.Inject(new MiniMapPingEngine());
        
        enginesRoot.AddEngine(miniMapPingEngine);
        _tickEngine.Add(miniMapPingEngine);

        MiniMapPingController miniMapPingController = container.Inject(new MiniMapPingController());
        
        enginesRoot.AddEngine(miniMapPingController);
        _tickEngine.Add(miniMapPingController);

        // These components come from the container rather than from new. As a result,
        // CharacterInput and WorldSwitchGate are resolved from the BindSelf bindings above before
        // being added to enginesRoot.
        var mapModeHandlerView = container.Build<IMapModeSource>();
        enginesRoot.AddComponent(mapModeHandlerView);

        var characterInput = container.Build<CharacterInput>();
        enginesRoot.AddComponent(characterInput);

        var weaponStats = container.Build<IWeaponStats>();
        enginesRoot.AddComponent(weaponStats);

        var worldSwitchGate = container.Build<WorldSwitchGate>();
        enginesRoot.AddComponent(worldSwitchGate);
    }

    /// <summary>
    /// Builds three prefabs by their looked-up resource names and the two practice HUD presenters
    /// before the base implementation runs, so these exist before whatever the base builds.
    /// </summary>
    public override void BuildGameObjects()
    {
        _gameObjectFactory.Build(ResourceStrings.Lookup(-700068464));
        _gameObjectFactory.Build(ResourceStrings.Lookup(-700068472));
        _gameObjectFactory.Build(ResourceStrings.Lookup(-700068770));

        container.Build<HUDPracticeKillsPresenter>();
        container.Build<HUDPracticeHighScorePresenter>();
        
        base.BuildGameObjects();
    }

    /// <summary>
    /// Building these types creates them at this point. The results are not kept in this class.
    /// </summary>
    public override void BuildClassesForContext()
    {
        container.Build<CubeWeightReporter>();
        container.Build<UnitSpawner>();
        container.Build<BattleTimerStarter>();
        container.Build<MachineDestructionHandler>();
        container.Build<ResourceLedger>();
        container.Build<PlayerMachineSpawner>();

        // AddIdleCallback defers the network bootstrap. NetworkBootstrap2 is created with this
        // container and started only when the bound IAnimatedPanel invokes the callback, not
        // during this method.
        container.Build<IAnimatedPanel>().AddIdleCallback(() =>
                                                                                 {
                                                                                     var networkBootstrap = new NetworkBootstrap2(container);
                                                                                     networkBootstrap.Start();
                                                                                 });
    }
}
