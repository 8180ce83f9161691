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
    /// In the garage, the pause key opens the pause menu, whose quit button asks to confirm: cancelled, the
    /// menu closes and the program runs on; confirmed, it ends the program through the engine and runs the quit handlers (the buttons
    /// clicked by their names); the idle ticker, wired as the battle root wires it, quits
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

            // quit, cancelled: the menu closes and the program runs on; opened again, quit and confirmed
            GarageRoot.Press(PauseKey);
            Assert.True(menu.IsActive(), "the pause menu never opened");
            UIStandIn.Click(GameObject.Find("QuitGame"));
            Assert.True(menu.confirmQuitDialog.activeSelf, "no quit confirmation asked");
            EngineHost.RunFrames(1);
            UIStandIn.Click(GameObject.Find("Cancel"));
            EngineHost.RunFrames(1);
            Assert.False(menu.IsActive(), "the cancel did not close the pause menu");
            Assert.False(EngineHost.QuitRequested);
            GarageRoot.Press(PauseKey);
            Assert.True(menu.IsActive(), "the pause menu never opened again");
            UIStandIn.Click(GameObject.Find("QuitGame"));
            Assert.True(menu.confirmQuitDialog.activeSelf, "no quit confirmation asked again");
            EngineHost.RunFrames(1);
            UIStandIn.Click(GameObject.Find("Confirm"));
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
