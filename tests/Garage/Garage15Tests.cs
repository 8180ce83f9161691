using System;
using UnityEngine;
using Xunit;

// Practice from the garage (issue 10, jobs 13 and 15): in the garage, the planet dialogue's practice button opens the
// practice screen, which saves the robot and switches to the
// practice battle's scene (the practice mode's name, which the host maps to the practice root), whose root places
// the player's robot.
namespace Tests.Garage
{
public class Garage15Tests : IDisposable
{
    const int PlanetKey = -700118661;

    // The battle scenes' clean-up.
    readonly Tests.Battle.PracticeBattle _battle = new Tests.Battle.PracticeBattle();

    public Garage15Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        _battle.Dispose();
    }

    [Fact]
    public void ThePracticeButtonStartsThePracticeBattle()
    {
        string user = "practice-" + Guid.NewGuid().ToString("N");
        Tests.Battle.PracticeBattle.GarageRobot(user);
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        EnterPlanetSinglePlayerButton practice = Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>();

        GarageRoot.Press(PlanetKey);
        UIStandIn.Click(practice.gameObject);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), EngineHost.CurrentScene + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(GameModeType.PraticeMode, WorldSwitcher.GetGameMode());
        _battle.Enter(user, true);
    }
}
}
