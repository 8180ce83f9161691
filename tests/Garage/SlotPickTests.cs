using System;
using Mothership;
using UnityEngine;
using Xunit;

// Picking a robot slot: in the garage, the player clicks the second of the bays' buttons, which share a
// name (picked by the name and their order, as the player console's click does); the garage selects that slot on
// the game services and loads its robot into the bay, whose name and cube count the garage shows.
namespace Tests.Garage
{
public class SlotPickTests : IDisposable
{
    const int GarageKey = -700118362;

    public SlotPickTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void PickingASlotLoadsItsRobot()
    {
        // the player's second slot holds a robot of two chassis cubes
        string user = "slots-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        var second = account.AddSlot();
        second.Name = "second";
        MachineModel robot = new MachineModel();
        robot.GetCubes().AddCube(new OrientationCodec { SessionId = 1, Position = new Byte3(10, 0, 10) });
        robot.GetCubes().AddCube(new OrientationCodec { SessionId = 1, Position = new Byte3(10, 1, 10) });
        second.RobotData = robot.GetCompressedRobotData();
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();

        // the garage key opens the garage screen
        GarageView garage = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<GarageView>(true);
        GarageRoot.Press(GarageKey);
        Assert.True(garage.IsActive(), "the garage screen never opened");
        // the second of the bays' buttons, which share their name, once the garage has laid out its bays
        GameObject bay = null;
        Assert.True(Frames.RunUntil(() => (bay = EngineHost.Find("garageSlotObject(Clone)/buttonBroadcaster", 2)) != null, 10), "no second bay");
        UIStandIn.Click(bay);

        Assert.True(Frames.RunUntil(() => account.SelectedSlot == 1 && garage.currentNumberCubesLabel.text == "2", 40), "slot " + account.SelectedSlot + ", cubes " + garage.currentNumberCubesLabel.text + "\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal("second", garage.currentGarageNameLabel.text);
    }

    [Fact]
    public void AfterAFailedSlotPickTheGarageKeysStillWork()
    {
        // the player has a second slot, and opens the garage screen with the garage key
        string user = "slots-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.AddSlot().Name = "second";
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        GarageView garage = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<GarageView>(true);
        GarageRoot.Press(GarageKey);
        Assert.True(garage.IsActive(), "the garage screen never opened");
        GameObject bay = null;
        Assert.True(Frames.RunUntil(() => (bay = EngineHost.Find("garageSlotObject(Clone)/buttonBroadcaster", 2)) != null, 10), "no second bay");

        // the second slot is gone from the game services (deleted from another of the player's sessions): picking it
        // is refused with an error window, which the player closes
        lock (account.Slots) account.Slots.Remove(1);
        UIStandIn.Click(bay);
        GenericErrorDialogue dialogue = null;
        Assert.True(Frames.RunUntil(() => (dialogue = UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>()) != null && dialogue.isOpen, 20), "the pick was not refused");
        EngineHost.RunFrames(1);
        UIStandIn.Click(dialogue.okButton.gameObject);
        Assert.True(Frames.RunUntil(() => !dialogue.isOpen, 5), "the error window stayed open");

        // the garage key still works: it closes the garage screen and opens it again
        GarageRoot.Press(GarageKey);
        Assert.False(garage.IsActive(), "the garage key stayed dead");
        GarageRoot.Press(GarageKey);
        Assert.True(garage.IsActive(), "the garage key never opened the garage screen again");
    }
}
}
