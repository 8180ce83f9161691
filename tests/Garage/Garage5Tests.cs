using System;
using System.Linq;
using Mothership;
using UnityEngine;
using Xunit;

// Adding and renaming a garage slot (job 5): in the garage screen, the player types a new name into the robot
// name field and leaves it, then presses the add-slot button and confirms; the game services hold the slot
// under its new name and the added slot, which the garage shows as a new bay without an error.
namespace Tests.Garage
{
public class Garage5Tests : IDisposable
{
    const int GarageKey = -700118362;

    public Garage5Tests()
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
        GarageView garage = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<GarageView>(true);
        GarageRoot.Press(GarageKey);
        Assert.True(garage.IsActive(), "the garage screen never opened");
        // the add-slot button and the confirmation dialog's button
        GameObject add = garage.addNewGarageSlotObject.GetComponentInChildren<UIGenericButtonBroadcaster>(true).gameObject;
        GameObject confirm = garage.confirmDialog.GetComponentInChildren<UIGenericButtonBroadcaster>(true).gameObject;

        garage.robotNameInput.Select();
        garage.robotNameInput.value = "Big|Bot";
        garage.robotNameInput.Deselect();
        Assert.True(Frames.RunUntil(() => account.Slots[0].Name == "BigBot", 20), "the slot was never renamed: " + account.Slots[0].Name);

        Assert.True(Frames.RunUntil(() => add.activeInHierarchy, 10), "no add-slot button");
        EngineHost.RunFrames(1);
        UIStandIn.Click(add);
        Assert.True(Frames.RunUntil(() => confirm.activeInHierarchy, 10), "no confirmation asked");
        EngineHost.RunFrames(1);
        UIStandIn.Click(confirm);
        Assert.True(Frames.RunUntil(() => { lock (account.Slots) return account.Slots.Count == 2; }, 20), "no slot was added\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        // the garage shows the added slot as a new bay, with no error dialog
        Assert.True(Frames.RunUntil(() => garage.GetComponentsInChildren<UIButtonBroadcasterUInt>().Any(b => b.sendValue == 1), 10), "no bay of the added slot");
        Assert.Null(UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>());
    }
}
}
