/*
 * Composition root of the test-mode battle, started from the garage's test mode screen: the
 * player's own robot in the test level, on the same loopback network as the practice battle
 * (NetworkBootstrap2, started once the loading panel goes idle), with the battle pause menu and
 * the game's web-service requests.
 */
using Svelto.ServiceLayer;
using Mothership;
using Simulation;

public sealed class MainSimulationTestMode : MainSimulation
{
    protected override void Init()
    {
    }

    public override void SetUpContainerForContext()
    {
        container.Bind<IServiceRequestFactory>().AsSingle<RequestRelationsFactory>();
        container.Bind<IPauseMenuController>().AsSingle<PauseMenuController2>();
        container.Bind<IAnimatedPanel>().AsSingle<ApplicationLifecycle>();
        BattleContextBindings.Bind(container);
    }

    public override void SetupNetworkContainerForContext()
    {
        container.Bind<NetworkSender>().AsSingle<NetworkEventDispatcher4>();
        container.Bind<NetworkEventDispatcher3>().AsSingle<NetworkSessionImpl>();
        container.Bind<SpawningPointProvider>().AsSingle<SpawnPointAllocator>();
        container.Bind<IServerTimeClient>().AsSingle<UnityServerTime>();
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
        container.Build<IAnimatedPanel>().AddIdleCallback(() => new NetworkBootstrap2(container).Start());
    }
}
