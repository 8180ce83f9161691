using System;
using UnityEngine;
using Xunit;

// Reordering weapons (job 8): in the garage's build mode the player opens the loadout screen with its key,
// picks the first weapon, moves it one slot right and confirms; the robot is saved with the new order, which
// the game services keep for the slot.
namespace Tests.Garage
{
public class Garage8Tests : IDisposable
{
    const int BuildModeKey = -700118394;
    const int LoadoutKey = -700114198;
    const int Laser = 100 * 100000 + 200, Plasma = 200 * 100000 + 200;

    public Garage8Tests()
    {
        GarageLogIn.Start();
    }

    // the loadout screen's button of the given type
    static GameObject Button(WeaponReorderView loadout, ButtonType type)
    {
        return Array.Find(loadout.GetComponentsInChildren<UIGenericButtonBroadcaster>(true), b => b.buttonType == type).gameObject;
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void AWeaponMovedRightIsSavedInItsNewPlace()
    {
        // the player's robot fires a laser first, then a plasma cannon
        string user = "loadout-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        var slot = account.Slots[account.SelectedSlot];
        slot.WeaponOrder = new[] { Laser, Plasma };
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();

        WeaponReorderView loadout = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<WeaponReorderView>(true);
        GarageRoot.Press(BuildModeKey);
        GarageRoot.Press(LoadoutKey);
        Assert.True(loadout.IsActive(), "the loadout screen never opened: " + GarageRoot.Get<GuiScreenManager>().GetActiveScreen());
        UIStandIn.Click(loadout.buttons[0].gameObject);
        UIStandIn.Click(Button(loadout, ButtonType.WeaponReorderMoveRight));
        UIStandIn.Click(Button(loadout, ButtonType.Confirm));

        Assert.True(Frames.RunUntil(() => slot.WeaponOrder[0] == Plasma, 20), "the new order was never saved\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(new[] { Plasma, Laser }, slot.WeaponOrder);
    }
}
}
