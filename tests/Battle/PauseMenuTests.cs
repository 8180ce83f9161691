using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using UnityEngine;
using Xunit;

// Surrender, pause menu, leave the battle (job 21): the battle pause menu's surrender button sends
// the local player's surrender request to the battle server; its leave button marks the battle's
// event listener ready, which lets the world switch it holds up go on to the garage scene.
namespace Tests.Battle
{
    public class PauseMenuTests : IDisposable
    {
        const int LocalPlayer = 3;

        readonly SentEvents _sender = new SentEvents();
        readonly ContextContainer _container = new ContextContainer(new Tests.Svelto.ContainerTests.Notifier());
        readonly PauseMenuController _menu = new PauseMenuController(new StatusObservable());

        public void Dispose()
        {
            GameConnections.CloseAll();
        }

        public PauseMenuTests()
        {
            EngineHost.Reset();
            _container.Bind<IGameObjectFactory>().AsSingle<IGameObjectFactory>(new GameObjectFactory(new Tests.Svelto.ContainerTests.Hierarchy()));
            _container.Bind<NetworkSender>().AsSingle<NetworkSender>(_sender);
            _container.Bind<CommandFactory2>().AsSingle<global::Svelto.IoC.CommandFactory>();
            _container.Bind<IDispatchWorldSwitching>().AsSingle<WorldSwitcher>();
            _container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
            _container.Bind<ICubeCatalog>().AsSingle<CubeCatalog2>();
            _container.Bind<GameplayEventListener>().AsSingle<GameplayEventListener>();
            foreach (Type type in new[] { typeof(WorldSwitcher), typeof(DriveOptions), typeof(GuiScreenManager), typeof(TargetRegistry),
                typeof(TargetRegistry2), typeof(LobbyStartCountdown), typeof(ProgressTimer), typeof(GameTimeProvider), typeof(AltimeterManager),
                typeof(CubeCatalog), typeof(EntityEventHub), typeof(EntityDispatcher), typeof(IntCounterMap), typeof(EventBus),
                typeof(h), typeof(ct), typeof(BaseBonusTracker), typeof(HealCubesBonusTracker), typeof(BonusCubeTicker),
                typeof(KillsAssistsMapper), typeof(HealthService), typeof(RadarSpottingTracker), typeof(TargetViewRegistry),
                typeof(TargetHierarchyMap), typeof(NameIdRegistry), typeof(ProfanityFilter), typeof(JammerManager),
                typeof(CubeEnemyRadarNotifier), typeof(EventBusService) })
            {
                typeof(ContextContainer).GetMethod("BindSelf").MakeGenericMethod(type).Invoke(_container, null);
            }
            _container.Build<TargetRegistry>().SetPlayerId(LocalPlayer);
            _container.Inject(_menu);
        }

        [Fact]
        public void TheSurrenderButtonSendsTheLocalPlayersSurrenderRequest()
        {
            _menu.Clicked(ButtonType.Surrender);

            Assert.Equal(NetworkEvents.NetworkEvent.SurrenderRequest, _sender.events[0]);
            ValueSnapshot request = (ValueSnapshot)_sender.payloads[0];
            Assert.Equal(LocalPlayer, request.slot);
        }

        [Fact]
        public void TheLeaveButtonLetsTheHeldWorldSwitchGoToTheGarage()
        {
            string garage = ResourceStrings.Lookup(-700061715);
            // The switch ends where the garage scene is loaded; the garage's own start is job 4's.
            EngineHost.SceneTable.Remove(garage);
            WorldSwitcher switcher = _container.Build<WorldSwitcher>();
            _container.Build<GameplayEventListener>();

            switcher.StartSwitch(true);
            EngineHost.RunFrames(3);
            Assert.NotEqual(garage, EngineHost.CurrentScene);

            _menu.Clicked(ButtonType.Confirm);
            EngineHost.RunFrames(3);
            Assert.Equal(garage, EngineHost.CurrentScene);
        }
    }
}
