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

    WeaponReorderView loadout;
    UIGenericButtonBroadcaster moveRight, confirm;

    public Garage8Tests()
    {
        GarageLogIn.Start();
        GarageScene.Build(root =>
        {
            // the loadout panel: two weapon slots, and its move-right and confirm buttons sending to it
            loadout = (WeaponReorderView)EngineHost.AddSceneObject(root, typeof(WeaponReorderView));
            loadout.buttons = new[] { (WeaponReorderButton)EngineHost.AddSceneObject(loadout.gameObject, typeof(WeaponReorderButton)),
                                      (WeaponReorderButton)EngineHost.AddSceneObject(loadout.gameObject, typeof(WeaponReorderButton)) };
            moveRight = Broadcaster(ButtonType.WeaponReorderMoveRight);
            confirm = Broadcaster(ButtonType.Confirm);
        });
    }

    UIGenericButtonBroadcaster Broadcaster(ButtonType type)
    {
        UIGenericButtonBroadcaster button = (UIGenericButtonBroadcaster)EngineHost.AddSceneObject(loadout.gameObject, typeof(UIGenericButtonBroadcaster));
        button.listener = loadout.transform;
        button.buttonType = type;
        return button;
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

        GarageRoot.Press(BuildModeKey);
        GarageRoot.Press(LoadoutKey);
        Assert.True(loadout.IsActive(), "the loadout screen never opened: " + GarageRoot.Get<GuiScreenManager>().GetActiveScreen());
        UIStandIn.Click(loadout.buttons[0].gameObject);
        UIStandIn.Click(moveRight.gameObject);
        UIStandIn.Click(confirm.gameObject);

        Assert.True(Frames.RunUntil(() => slot.WeaponOrder[0] == Plasma, 20), "the new order was never saved\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(new[] { Plasma, Laser }, slot.WeaponOrder);
    }
}
}
