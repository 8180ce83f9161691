using System;
using UnityEngine;
using Xunit;

// Test-mode battle, from the garage, with a new account's robot: the garage's test mode button opens
// the test mode screen, which saves the robot and switches to the test level (its token, as the host's scene
// table maps it), whose root places the player's robot; the test-mode pause menu's leave goes back to the garage.
// With the robot's one cube deleted in build mode, the test mode button shows the info dialog instead.
namespace Tests.Battle
{
public class TestModeBattleTests : IDisposable
{
    // The battle scenes' clean-up (servers, engine).
    readonly PracticeBattle _battle = new PracticeBattle();

    public TestModeBattleTests()
    {
        Tests.Garage.GarageLogIn.Start();
        _battle.Hold(GameScenes.TestMode, new[] { typeof(PauseMenuWidgetSimulation) });
    }

    public void Dispose()
    {
        _battle.Dispose();
    }

    [Fact]
    public void TheTestModeButtonStartsTheTestModeBattle()
    {
        string user = "testmode-" + Guid.NewGuid().ToString("N");
        Tests.Garage.GarageLogIn.LogIn(user);
        Tests.Garage.GarageRoot.WaitUntilOpen();

        UIStandIn.Click(UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<Mothership.TestModeButton>(true).gameObject);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextTestMode>() != null, 40), EngineHost.CurrentScene);
        Assert.Equal(GameModeType.TestMode, WorldSwitcher.GetGameMode());
        _battle.Enter(user);
        Assert.IsType<MainSimulationTestMode>(_battle.Root);
        PauseMenuWidgetSimulation menu = (PauseMenuWidgetSimulation)_battle.Views[typeof(PauseMenuWidgetSimulation)];

        // the pause key opens the test-mode pause menu; its leave goes back to the garage
        string pause = ResourceStrings.Lookup(-700111107);
        EngineHost.SetAxis(pause, 1f);
        Assert.True(Frames.RunUntil(() => menu.IsActive(), 1), "the pause menu did not open");
        EngineHost.SetAxis(pause, 0f);
        Assert.True(menu.menuTypePanels[1].activeSelf);
        // the player clicks the panel's leave button (a frame on, once the shown button has started)
        EngineHost.RunFrames(1);
        UIStandIn.Click(GameObject.Find("leave"));

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<EditorContext>() != null, 40), "still in " + EngineHost.CurrentScene);
        // the garage's first frame: its root starts, so the clean-up ends a started garage as a switch would
        EngineHost.RunFrames(1);
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
    }

    [Fact]
    public void TheTestModeButtonShowsTheInfoDialogForAnEmptyRobot()
    {
        Tests.Garage.GarageLogIn.LogIn("testmode-" + Guid.NewGuid().ToString("N"));
        Tests.Garage.GarageRoot.WaitUntilOpen();
        // in build mode, the centre key brings the robot's one cube under the crosshair, and the right button deletes it
        Tests.Garage.GarageRoot.Press(-700118362);
        Tests.Garage.GarageRoot.Press(-700118394);
        Tests.Garage.GarageRoot.Press(-700111318);
        Tests.Garage.GarageRoot.Click(1);
        Tests.Garage.GarageRoot.Press(-700118362);

        UIStandIn.Click(GameObject.Find("TestModeButton"));
        EngineHost.RunFrames(1);
        Assert.NotNull(GameObject.Find("infoDialog/graphicHolder"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SimulationContextTestMode>());
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
    }
}
}
