/*
 * Composition root of the multiplayer battle, entered from the lobby once a match is found: the
 * battle server over Bolt (NetworkBootstrap3, started once the loading panel goes idle), with the
 * battle pause menu and the game's web-service requests.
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
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>();
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher2>();
        container.Bind<IServerTimeClient>().AsSingle<ServerTimeClient>();
    }

    public override void SetupTickablesForContext()
    {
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
