/*
 * Composition root of the multiplayer battle, entered from the lobby once a match is found: the
 * battle server over Bolt (NetworkBootstrap3, started once the loading panel goes idle), with the
 * battle pause menu, the game's web-service requests, the aim reported to the server and the other
 * players' robots driven by their input.
 */
using Svelto.Factories;
using Svelto.ServiceLayer;

public sealed class MainSimulationMultiplayer : MainSimulation
{
    // the battle's own pause menu (leave, surrender, quit), injected once the container is set up
    readonly PauseMenuController _pauseMenu = new PauseMenuController(new StatusObservable());

    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<IPauseMenuController>().AsSingle(_pauseMenu);
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
        BattleContextBindings.Bind(container);
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher2>();
        container.Bind<IServerTimeClient>().AsSingle<ServerTimeClient>();
        container.BindSelf<WeaponAimReporter>();
        container.BindSelf<RemoteInputService>();
        container.BindSelf<ProgressTimer>();
        container.Bind<GameplayEventListener>().AsSingle<WorldSwitchController>();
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
        _guiScreenManager.RegisterScreens(new IGuiScreen[] { container.Inject(_pauseMenu) });
    }

    public override void BuildClassesForContext()
    {
        container.Build<IAnimatedPanel>().AddIdleCallback(() => new NetworkBootstrap3(this, container, container.Build<IMonoBehaviourFactory>()).Start());
    }
}
