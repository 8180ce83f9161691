using System;
using UnityEngine;
using Xunit;

// Reordering weapons: from a new account's garage, the player buys a laser and a plasma cannon in the
// depot, then in build mode places each on the robot from the cube selector (the centre key brings the robot
// under the crosshair, the left button places the cube on the top face of the cube under it); each new weapon
// kind opens the loadout screen, where the player puts it in a slot and confirms. The loadout key then shows
// both weapons; the player picks the first, moves it one slot right and confirms; the robot is saved with the
// new order, which the game services keep for the slot.
namespace Tests.Garage
{
public class WeaponReorderTests : IDisposable
{
    const int GarageKey = -700118362, BuildModeKey = -700118394;
    const int LoadoutKey = -700114198;
    const int Laser = 100 * 100000 + 300, Plasma = 200 * 100000 + 300;

    public WeaponReorderTests()
    {
        GarageLogIn.Start();
    }

    // the loadout screen's button of the given type
    static GameObject Button(WeaponReorderView loadout, ButtonType type)
    {
        return Array.Find(loadout.GetComponentsInChildren<UIGenericButtonBroadcaster>(true), b => b.buttonType == type).gameObject;
    }

    // the cube placed on the robot's top, put in the given slot on the loadout screen it opens
    static void PlaceOnTop(WeaponReorderView loadout, string cube, int slot)
    {
        GarageRoot.PlaceOnTop(cube);
        Assert.True(Frames.RunUntil(() => loadout.IsActive(), 5), "the loadout screen never opened for the new " + cube);
        UIStandIn.Click(loadout.buttons[slot].gameObject);
        UIStandIn.Click(Button(loadout, ButtonType.Confirm));
        Assert.True(Frames.RunUntil(() => !loadout.IsActive(), 5), "the loadout screen never closed");
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TwoBoughtWeaponsPlacedOnTheRobotAreReordered()
    {
        string user = "loadout-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        var slot = account.Slots[account.SelectedSlot];
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        CubeDepot depot = GarageDepot.Open();
        GarageDepot.ShowCategory(depot, CubeCategory.Hardware);
        GarageDepot.AddToCart(depot, 2);
        GarageDepot.AddToCart(depot, 3);
        GarageDepot.Confirm(depot);
        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(3); }, 20), "the weapons were never bought\n" + GarageDepot.Errors());
        // the cube selector lays out the cubes the garage holds as it opens: once the garage holds the bought ones
        Assert.True(Frames.RunUntil(() => GarageRoot.Get<CubeInventory>().HasCube(new CubeTypeID(3)), 20), "the garage never held the bought weapons");

        WeaponReorderView loadout = UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentInChildren<WeaponReorderView>(true);
        GarageRoot.Press(GarageKey);
        GarageRoot.Press(BuildModeKey);
        PlaceOnTop(loadout, "laser", 0);
        PlaceOnTop(loadout, "plasma", 1);
        Assert.True(Frames.RunUntil(() => slot.WeaponOrder.Length == 2, 20), "the placed weapons were never saved\n" + GarageDepot.Errors());
        Assert.Equal(new[] { Laser, Plasma }, slot.WeaponOrder);
        Assert.Equal(3, new MachineModel(slot.RobotData).GetCubes().GetCubeCount());

        GarageRoot.Press(LoadoutKey);
        Assert.True(loadout.IsActive(), "the loadout screen never opened: " + GarageRoot.Get<GuiScreenManager>().GetActiveScreen());
        Assert.Equal(new[] { WeaponCategory.LaserCannon, WeaponCategory.PlasmaCannon }, Array.ConvertAll(new[] { 0, 1 }, i => loadout.buttons[i].weaponSubCategory.weaponCategory));
        UIStandIn.Click(loadout.buttons[0].gameObject);
        UIStandIn.Click(Button(loadout, ButtonType.WeaponReorderMoveRight));
        UIStandIn.Click(Button(loadout, ButtonType.Confirm));

        Assert.True(Frames.RunUntil(() => slot.WeaponOrder[0] == Plasma, 20), "the new order was never saved\n" + GarageDepot.Errors());
        Assert.Equal(new[] { Plasma, Laser }, slot.WeaponOrder);
    }
}
}
