using System;
using System.Linq;
using Mothership;
using UnityEngine;
using Xunit;

// Adding and renaming a garage slot: in the garage screen, the player presses the add-slot button and
// cancels, then presses it again and confirms, then types a new name into the robot name field and clicks the
// other bay; the game services hold the added slot, which the garage shows as a new bay without an error, and
// the first slot under its new name.
namespace Tests.Garage
{
public class SlotAddAndRenameTests : IDisposable
{
    const int GarageKey = -700118362;

    public SlotAddAndRenameTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void ASlotIsRenamedAndAnotherAdded()
    {
        string user = "bays-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        GarageView garage = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<GarageView>(true);
        GarageRoot.Press(GarageKey);
        Assert.True(garage.IsActive(), "the garage screen never opened");
        // the add-slot button and the confirmation dialog's buttons
        GameObject add = garage.addNewGarageSlotObject.GetComponentInChildren<UIGenericButtonBroadcaster>(true).gameObject;
        GameObject confirm = garage.confirmDialog.GetComponentInChildren<UIGenericButtonBroadcaster>(true).gameObject;
        GameObject cancel = garage.confirmDialog.GetComponentsInChildren<UIGenericButtonBroadcaster>(true).First(b => b.buttonType == ButtonType.Cancel).gameObject;

        // the dialog's cancel closes it and adds no slot
        Assert.True(Frames.RunUntil(() => add.activeInHierarchy, 10), "no add-slot button");
        EngineHost.RunFrames(1);
        UIStandIn.Click(add);
        Assert.True(Frames.RunUntil(() => cancel.activeInHierarchy, 10), "no confirmation asked");
        EngineHost.RunFrames(1);
        UIStandIn.Click(cancel);
        EngineHost.RunFrames(10);
        Assert.False(confirm.activeInHierarchy, "the dialog stayed open");
        lock (account.Slots) Assert.Single(account.Slots);

        UIStandIn.Click(add);
        Assert.True(Frames.RunUntil(() => confirm.activeInHierarchy, 10), "no confirmation asked");
        EngineHost.RunFrames(1);
        UIStandIn.Click(confirm);
        Assert.True(Frames.RunUntil(() => { lock (account.Slots) return account.Slots.Count == 2; }, 20), "no slot was added\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        // the garage shows the added slot as a new bay, with no error dialog
        UIButtonBroadcasterUInt secondBay = null;
        Assert.True(Frames.RunUntil(() => (secondBay = garage.GetComponentsInChildren<UIButtonBroadcasterUInt>().FirstOrDefault(b => b.sendValue == 1)) != null, 10), "no bay of the added slot");
        Assert.Null(UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>());

        // a name typed for the first bay, then a click on the second: the first bay is renamed, the second keeps its name
        // and opens (its load done, not cut off by the scene's end, where it would reach the ended garage's view)
        EngineHost.RunFrames(1);
        UIStandIn.Type(garage.robotNameInput, "Big|Bot");
        UIStandIn.Click(secondBay.gameObject);
        GarageController controller = GarageRoot.Get<GarageController>();
        Assert.True(Frames.RunUntil(() => account.Slots[0].Name == "BigBot" && !controller.HasOpenRequests(), 20), "the slot was never renamed: " + account.Slots[0].Name);
        Assert.Equal(string.Empty, account.Slots[1].Name);
    }
}
}
