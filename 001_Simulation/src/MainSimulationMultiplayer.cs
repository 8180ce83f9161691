/*
 * Composition root of the multiplayer battle, entered from the lobby once a match is found: the
 * battle server over Bolt (NetworkBootstrap3, started once the loading panel goes idle), with the
 * battle pause menu and the game's web-service requests.
 */
using Svelto.Factories;
using Svelto.ServiceLayer;
using Mothership;
using Simulation;

public sealed class MainSimulationMultiplayer : MainSimulation
{
    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>();
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
        container.Bind<IBoolEventSource>().AsSingle<TimedEventNotifier>();
        container.Bind<IPlayerBuffs>().AsSingle<StartupLogger>();
        container.Bind<IIntEventSource>().AsSingle<GameEventRelay>();
        container.Bind<IUiLabelAnimator>().AsSingle<PlayerLabelUpdater>();
        container.BindSelf<OverclockerGraphicalEffects>();
        container.Bind<IOverclockLevelListener>().AsSingle<OverclockLevelController>();
        container.BindSelf<CubeWeightReporter>();
        container.BindSelf<MachineDestructionHandler>();
        container.BindSelf<SpectatorHintRotator>();
        container.BindSelf<RespawnViewController>();
        container.BindSelf<CharacterInput>();
        container.BindSelf<CharacterInputComponent2>();
        container.BindSelf<ProgressNotifier>();
        container.BindSelf<PingEventBus>();
        container.BindSelf<PingBroadcaster>();
        container.BindSelf<GameObjectNotifier>();
        container.Bind<MainMenuController>().AsSingle<MainMenuView>();
        container.Bind<ChatPresenterBase>().AsSingle<SessionStateHandler>();
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher2>();
        container.Bind<IServerTimeClient>().AsSingle<ServerTimeClient>();
        container.BindSelf<WeaponAimReporter>();
        container.BindSelf<RemoteInputService>();
    }

    public override void SetupTickablesForContext()
    {
        _tickEngine.Add(container.Build<WeaponAimReporter>());
    }

    public override void SetUpEntitySystemForContext()
    {
    }

    public override void SetUpEntitySystemForContextLegacy()
    {
        _guiScreenManager.RegisterScreens(new IGuiScreen[] { container.Build<IPauseMenuController>() as IGuiScreen });
    }

    public override void BuildClassesForContext()
    {
        container.Build<IAnimatedPanel>().AddIdleCallback(() => new NetworkBootstrap3(this, container, container.Build<IMonoBehaviourFactory>()).Start());
    }
}
