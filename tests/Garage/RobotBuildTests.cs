using System;
using System.Linq;
using Mothership;
using UnityEngine;
using Xunit;

// Building a robot: from a new account's start (a robot of one chassis cube, and chassis cubes to build
// with), in build mode the player picks the chassis cube in the cube selector; with the crosshair on a cube of
// the robot (the centre key brings it under the camera), the player left-clicks to place it on its top face
// and right-clicks the new cube to delete it; leaving build mode saves the robot to the game services, whose
// copy grows by the cube and shrinks back. Then the player walks the character past the robot, turns its view
// back with the mouse and places a cube on the chassis's -x side, turns a little and places one on its -z side.
namespace Tests.Garage
{
public class RobotBuildTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394, PlanetKey = -700118661, CubeSelectorKey = -700118679, CentreKey = -700111318;
    const int ForwardKey = -700097312, MouseX = -700097379;

    public RobotBuildTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void ACubePlacedAndDeletedWithTheMouseIsSaved()
    {
        string user = "build-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        // the cube selector's button of the chassis cube the player owns
        GarageRoot.Press(CubeSelectorKey);
        SetCurrentCubeTypeCommand chassis = null;
        Assert.True(Frames.RunUntil(() => (chassis = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentsInChildren<SetCurrentCubeTypeCommand>().FirstOrDefault(c => c.cube.Equals(new CubeTypeID(1)))) != null, 5), "no button of the chassis cube");
        UIStandIn.Click(chassis.gameObject);
        IWorldGrid bay = GarageRoot.Get<IWorldGrid>();
        Func<int> savedCubes = () => new MachineModel(account.Slots[0].RobotData).GetCubes().GetCubeCount();
        // the garage's save ends when the robot and its colours are both answered: an edit before that end is
        // counted as saved and lost, so the player edits again only once the garage has heard its save through
        int saves = 0;
        GarageRoot.Get<RobotValidationController>().AddRobotSavedListener(plan => saves++);

        // the centre key moves the robot to the bay's middle, where the camera looks in build mode: the crosshair
        // on the robot's cube, on its top face
        GarageRoot.Press(CentreKey);
        GarageRoot.Click(0);
        Assert.Equal(2, bay.GetDirtyEntities().Count);
        GarageRoot.Press(PlanetKey);
        Assert.True(Frames.RunUntil(() => saves == 1, 10), "the placed cube was never saved\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(2, savedCubes());

        GarageRoot.Press(BuildModeKey);
        // the crosshair now on the placed cube
        GarageRoot.Click(1);
        GarageRoot.Press(PlanetKey);
        Assert.True(Frames.RunUntil(() => saves == 2, 10), "the deleted cube was never saved");
        Assert.Equal(1, savedCubes());

        // the character walks forward past the robot in the bay's middle (cell 24, 0, 24), its view turned back
        // with the mouse on the chassis's -x side, then a little to the right on its -z side
        GarageRoot.Press(BuildModeKey);
        GarageRoot.Hold(ForwardKey, 1f, 0.9f);
        GarageRoot.Hold(MouseX, -0.5f, 7.28f);
        GarageRoot.Click(0);
        GarageRoot.Hold(MouseX, 0.5f, 0.16f);
        GarageRoot.Click(0);
        Assert.Equal(new[] { "23 0 24", "24 0 23", "24 0 24" }, bay.GetDirtyEntities().Select(c => c.gridPosition.x + " " + c.gridPosition.y + " " + c.gridPosition.z).OrderBy(p => p));
        GarageRoot.Press(PlanetKey);
        Assert.True(Frames.RunUntil(() => saves == 3, 10), "the cubes on the sides were never saved");
        Assert.Equal(3, savedCubes());
    }
}
}
