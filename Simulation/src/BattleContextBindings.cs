/*
 * The battle services the roots of a battle on the player's own robot bind alike (the test-mode and the
 * multiplayer battle): event sources, label animator, overclock listener, character input, ping buses, main
 * menu and chat presenter.
 */
using Mothership;
using Simulation;
using Svelto.IoC;

internal static class BattleContextBindings
{
    public static void Bind(IContainer container)
    {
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
}
