using System;
using System.IO;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;
using Tests.Garage;
using Notifier = Tests.Svelto.ContainerTests.Notifier;

namespace Tests.Quit
{
    /// <summary>
    /// Job 32: in the garage, the escape key opens the pause menu, whose quit button, confirmed, ends the program
    /// through the engine and runs the quit handlers; the idle ticker, wired as the battle root wires it, quits
    /// after a minute with no ids when the flag file is there, and not while ids are registered.
    /// </summary>
    public class QuitTests : IDisposable
    {
        static readonly string FlagFile = ResourceStrings.Lookup(-700079785);
        const int PauseKey = -700111107;

        public QuitTests()
        {
            EngineHost.Reset();
            QuitListener.finalQuit = false;
        }

        // The quit ended "the program": the next test starts a fresh one in this process.
        public void Dispose()
        {
            GameConnections.CloseAll();
            File.Delete(FlagFile);
            EngineHost.Reset();
            RunnerBehaviour.isQuitting = false;
            QuitListener.finalQuit = false;
        }

        [Fact]
        public void ThePauseMenusConfirmedQuitEndsTheProgramAndRunsTheQuitHandlers()
        {
            GarageLogIn.Start();
            GarageLogIn.LogIn("quit-" + Guid.NewGuid().ToString("N"));
            GarageRoot.WaitUntilOpen();
            bool handled = false;
            GarageRoot.Get<QuitNotifier>().SubscribeQuit(() => handled = true);
            PauseMenuWidgetSimulation menu = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<PauseMenuWidgetSimulation>(true);

            GarageRoot.Press(PauseKey);
            Assert.True(menu.IsActive(), "the pause menu never opened");
            UIStandIn.Click(menu.GetComponentInChildren<UIGenericButtonBroadcaster>().gameObject);
            Assert.True(menu.confirmQuitDialog.activeSelf, "no quit confirmation asked");
            EngineHost.RunFrames(1);
            UIStandIn.Click(Array.Find(menu.confirmQuitDialog.GetComponentsInChildren<UIGenericButtonBroadcaster>(), b => b.buttonType == ButtonType.Confirm).gameObject);
            EngineHost.RunFrames(1);

            Assert.True(EngineHost.HasQuit);
            Assert.True(handled);
        }

        static AutoQuitTicker StartAutoQuit(KeyedRegistry registry)
        {
            var container = new ContextContainer(new Notifier());
            container.Bind<KeyedRegistry>().AsSingle<KeyedRegistry>(registry);
            container.BindSelf<AutoQuitTicker>();
            var ticker = container.Build<AutoQuitTicker>();
            new DefaultTicker().Add(ticker);
            return ticker;
        }

        [Fact]
        public void TheIdleTickerQuitsAfterAMinuteWhenTheFlagFileIsThere()
        {
            File.WriteAllText(FlagFile, string.Empty);
            StartAutoQuit(new KeyedRegistry());

            EngineHost.RunFrames((int)(59f / Time.deltaTime));
            Assert.False(EngineHost.QuitRequested);

            Assert.True(EngineHost.RunUntil(() => EngineHost.HasQuit, (int)(2f / Time.deltaTime)));
        }

        [Fact]
        public void TheIdleTickerWaitsWhileIdsAreRegistered()
        {
            File.WriteAllText(FlagFile, string.Empty);
            var registry = new KeyedRegistry();
            registry.Add(7, "pilot");
            StartAutoQuit(registry);

            EngineHost.RunFrames((int)(90f / Time.deltaTime));
            Assert.False(EngineHost.QuitRequested);

            registry.Remove(7, "pilot");
            Assert.True(EngineHost.RunUntil(() => EngineHost.HasQuit, (int)(61f / Time.deltaTime)));
        }
    }
}
