using System;
using UnityEngine;
using Xunit;

// Practice from the garage, from a new account's start (a robot of one
// chassis cube, robot points to buy with): the player buys a track in the depot; in build mode picks it in the cube
// selector and places it on the robot with the mouse, and deletes the chassis (under the track's cell-sized box its
// wheels don't reach the ground past it); leaving build mode saves the robot. The planet dialogue's
// practice button opens the practice screen, which saves the robot and switches to the practice battle's scene (the
// practice mode's name, which the host maps to the practice root), whose root places the player's robot on the
// level's ground; holding the forward key drives its track and the robot goes forward on the ground. With the robot's
// one cube deleted in build mode, the practice button shows the info dialog instead, and its OK leaves the player in
// the garage.
namespace Tests.Garage
{
public class PracticeFromGarageTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394, PlanetKey = -700118661;
    static readonly string Forward = ResourceStrings.Lookup(-700097312);

    // The battle scenes' clean-up.
    readonly Tests.Battle.PracticeBattle _battle = new Tests.Battle.PracticeBattle();

    public PracticeFromGarageTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        EngineHost.SetAxis(Forward, 0f);
        _battle.Dispose();
    }

    [Fact]
    public void ARobotBuiltWithABoughtTrackDrivesOnThePracticeLevelsGround()
    {
        string user = "practice-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        CubeDepot depot = GarageDepot.Open();
        GarageDepot.ShowCategory(depot, CubeCategory.Chassis);
        GarageDepot.AddToCart(depot, GameScenes.Track);
        GarageDepot.Confirm(depot);
        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(GameScenes.Track); }, 20), "the track was never bought\n" + GarageDepot.Errors());
        // the cube selector lays out the cubes the garage holds as it opens: once the garage holds the bought one
        Assert.True(Frames.RunUntil(() => GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(GameScenes.Track)), 20), "the garage never held the bought track");
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        int saves = 0;
        GarageRoot.Get<RobotValidationController>().AddRobotSavedListener(plan => saves++);
        // the track on the top of the robot's chassis cube
        GarageRoot.PlaceOnTop("track");
        // the centre key and a nudge up bring the chassis's side under the crosshair, the right button deletes it
        GarageRoot.Press(-700111318);
        GarageRoot.Press(-700110959);
        Frames.RunUntil(() => false, 0.5f);
        GarageRoot.Click(1);
        GarageRoot.Press(PlanetKey);
        Assert.True(Frames.RunUntil(() => saves == 1, 10), "the robot was never saved");
        Assert.Equal(1, new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount());

        UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>() != null, 40), EngineHost.CurrentScene + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(GameModeType.PraticeMode, WorldSwitcher.GetGameMode());
        _battle.Enter(user, true);
        Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
        Frames.RunUntil(() => false, 0.5f);
        Vector3 start = robot.worldCenterOfMass;
        EngineHost.SetAxis(Forward, 1f);
        Assert.True(Frames.RunUntil(() => robot.worldCenterOfMass.z - start.z > 5f, 3), "the robot's track did not drive it: " + robot.worldCenterOfMass + " " + robot.velocity);
        // on the ground (its top at 0), where it was placed
        Assert.InRange(robot.worldCenterOfMass.y, start.y - 0.1f, start.y + 0.3f);
    }

    [Fact]
    public void ThePracticeButtonShowsTheInfoDialogForAnEmptyRobot()
    {
        GarageLogIn.LogIn("practice-" + Guid.NewGuid().ToString("N"));
        GarageRoot.WaitUntilOpen();
        // in build mode, the centre key brings the robot's one cube under the crosshair, and the right button deletes it
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        GarageRoot.Press(-700111318);
        GarageRoot.Click(1);
        GarageRoot.Press(PlanetKey);

        UIStandIn.Click(Tests.Social.GarageScene.Find<EnterPlanetSinglePlayerButton>().gameObject);
        EngineHost.RunFrames(1);
        Assert.NotNull(GameObject.Find("infoDialog/graphicHolder"));
        UIStandIn.Click(GameObject.Find("infoDialog/graphicHolder/okButton"));
        Frames.RunUntil(() => false, 2);
        Assert.Null(GameObject.Find("infoDialog/graphicHolder"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SimulationContextSinglePlayerAI>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<EditorContext>());
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error") || line.StartsWith("Exception"));
    }
}
}
