using System;
using UnityEngine;
using Xunit;

// Pause menu, leave the battle, in the running practice battle: the player presses the pause key;
// the battle's pause menu opens (the practice battle's menu, with the test-mode buttons); its leave button
// goes back to the garage.
namespace Tests.Battle
{
    public class PauseMenuBattleTests : IDisposable
    {
        readonly PracticeBattle _battle = new PracticeBattle();

        public void Dispose()
        {
            _battle.Dispose();
        }

        [Fact]
        public void ThePauseKeyOpensTheMenuAndItsLeaveButtonGoesToTheGarage()
        {
            string garage = ResourceStrings.Lookup(-700061715);
            byte[] robot = _battle.SignIn("pause-" + Guid.NewGuid().ToString("N"));
            _battle.Start(robot, typeof(PauseMenuWidgetSimulation));
            PauseMenuWidgetSimulation menu = (PauseMenuWidgetSimulation)_battle.Views[typeof(PauseMenuWidgetSimulation)];
            Assert.False(menu.IsActive());

            // The key bound to the pause menu's action, pressed and let go.
            string pause = ResourceStrings.Lookup(-700111107);
            EngineHost.SetAxis(pause, 1f);
            Assert.True(Frames.RunUntil(() => menu.IsActive(), 1), "the pause menu did not open");
            EngineHost.SetAxis(pause, 0f);

            // the player clicks the panel's leave button (a frame on, once the shown button has started)
            EngineHost.RunFrames(1);
            UIStandIn.Click(GameObject.Find("leave"));

            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<EditorContext>() != null, 40), "still in " + EngineHost.CurrentScene);
            Assert.Equal(garage, EngineHost.CurrentScene);
            // the garage's first frame: its root starts, so the clean-up ends a started garage as a switch would
            EngineHost.RunFrames(1);
        }
    }
}
