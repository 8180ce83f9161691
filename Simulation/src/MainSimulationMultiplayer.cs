/*
 * Composition root of the multiplayer battle, entered from the lobby once a match is found: the
 * battle server over Bolt (NetworkBootstrap3, started once the loading panel goes idle), with the
 * battle-mode pause menu (surrender, leave) and the stats screen, the game's web-service requests,
 * the aim reported to the server, the other players' robots driven by their input, the game mode's
 * services (team bases, the Pit, the core, the fusion shields' states, the protonivity of the towers
 * held), the team's surrender vote, the players' battle stats the server's score and stats updates
 * award, and the battle's award listener, which holds the switch back to the garage until the server
 * has flushed the awards or the player leaves from the pause menu.
 */
using Svelto.Factories;
using Svelto.ServiceLayer;

public sealed class MainSimulationMultiplayer : MainSimulation
{
    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<IPauseMenuController>().AsSingle(new PauseMenuController(new StatusObservable()));
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
        BattleContextBindings.Bind(container);
        container.BindSelf<ProgressTimer>();
        // the team's surrender vote: the vote's timer, its view and the player's vote keys
        container.BindSelf<SurrenderVoteEngine>();
        // the players' battle stats and scores the award commands record
        container.BindSelf<CommandRouter>();
        container.BindSelf<ScoreTracker>();
        container.BindSelf<GameplayEventListener>();
        container.BindSelf<OwnerDestroyedCubeCostTracker>();
        container.BindSelf<ct>();
        container.BindSelf<BaseBonusTracker>();
        container.BindSelf<HealCubesBonusTracker>();
        container.BindSelf<KillsAssistsMapper>();
        // the game mode's services: the team bases' capture events, the Pit's leaderboard and its leader, the core's events
        container.BindSelf<EffectService>();
        // the team bases, built from the match's page payload, and the effect that ends a battle over the destroyed one
        container.BindSelf<MachineBootstrap>();
        container.BindSelf<EffectPlacer>();
        container.BindSelf<LeaderboardPresenter>();
        // the Pit's leaderboard commands take the int event source as the indexed one: the radar's event source is both
        container.Bind<IIntEventSource>().AsSingle<RadarEventSource>();
        container.Bind<ISaveService>().AsSingle<SaveStateService>();
        container.BindSelf<GameEventHub>();
        container.BindSelf<ProtoniumCoreEngine>();
        container.BindSelf<FusionShieldEngine>();
        // the server's fusion shield states: the shields on each side, and the shields' sounds and voice-overs
        container.BindSelf<EnemyShieldController>();
        container.BindSelf<FusionShieldAudioHandler>();
        // the fusion towers held: the weapons' protonivity and its HUD panel, from the towers' upgrade data
        container.BindSelf<FusionTowersService>();
        container.BindSelf<ProtonivityUpdater>();
        container.BindSelf<FusionTowerProtonivityEngine>();
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher2>();
        container.Bind<IServerTimeClient>().AsSingle<ServerTimeClient>();
        container.BindSelf<WeaponAimReporter>();
        container.BindSelf<RemoteInputService>();
        container.BindSelf<BattleStatsScreen>();
    }

    public override void SetupTickablesForContext()
    {
        _tickEngine.Add(container.Build<WeaponAimReporter>());
    }

    public override void SetUpEntitySystemForContext()
    {
        FusionTowerProtonivityEngine protonivityEngine = container.Build<FusionTowerProtonivityEngine>();
        _nodeEnginesRoot.AddEngine(protonivityEngine);
        _tickEngine.Add(protonivityEngine);
    }

    public override void SetUpEntitySystemForContextLegacy()
    {
        _guiScreenManager.RegisterScreens(new IGuiScreen[] { container.Inject(container.Build<IPauseMenuController>()) as IGuiScreen, container.Build<BattleStatsScreen>() });

        // the protonium core the battle server spawns, placed by the scene's core controller
        ProtoniumCoreEngine protoniumCoreEngine = container.Build<ProtoniumCoreEngine>();
        enginesRoot.AddEngine(protoniumCoreEngine);
        _tickEngine.Add(protoniumCoreEngine);
        // the allies' fusion shield, which tells the core's engine when the player's robot is inside
        FusionShieldEngine fusionShieldEngine = container.Build<FusionShieldEngine>();
        enginesRoot.AddEngine(fusionShieldEngine);
        _tickEngine.Add(fusionShieldEngine);
        enginesRoot.AddEngine(container.Build<EnemyShieldController>());
        // the surrender vote hears the vote keys and counts the vote's time down
        SurrenderVoteEngine surrenderVoteEngine = container.Build<SurrenderVoteEngine>();
        enginesRoot.AddComponent(surrenderVoteEngine);
        _tickEngine.Add(surrenderVoteEngine);
    }

    public override void BuildClassesForContext()
    {
        // the team bases are built as the battle starts, before the battle server places them
        container.Build<MachineBootstrap>();
        container.Build<GameplayEventListener>();
        container.Build<FusionShieldAudioHandler>();
        container.Build<IAnimatedPanel>().AddIdleCallback(() => new NetworkBootstrap3(this, container, container.Build<IMonoBehaviourFactory>()).Start());
    }
}
