using System;
using Mothership;
using UnityEngine;
using Xunit;

// The depot cart: from a new account's garage, the player opens the depot with its key; each category
// button lays out the cubes of that category, all unlocked for a new player. The player puts two weapon kinds,
// two wheels and two mech legs in the cart with their robot-point buttons and confirms the cart: the game
// services take their prices from the player's robot points and hold the cubes, and the garage's wallet shows the
// robot points left. A weapon past the robot points left is refused by the cart, which tells the player so in a
// dialog that its close button closes; a chassis cube the confirm then buys comes without the refused weapon, and
// the dialog stays closed.
namespace Tests.Garage
{
public class DepotTests : IDisposable
{
    const uint Chassis = 1, Laser = 2, Plasma = 3, Wheel = 0x13, MechLeg = 0x17;

    public DepotTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void CubesAreBoughtFromTheDepotUntilTheRobotPointsRunShort()
    {
        string user = "depot-" + Guid.NewGuid().ToString("N");
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();
        // the garage's wallet views show the new account's 1000 robot points and no galaxy cash
        WalletWidget wallet = Tests.Social.GarageScene.Find<WalletWidget>();
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "1000", 5), "the wallet never showed the robot points");
        Assert.Equal("0", wallet.gcTotalLabel.text);
        Assert.Equal("1000", Tests.Social.GarageScene.Find<UIBalanceUpdater>().softCurrencyLabel.text);

        CubeDepot depot = GarageDepot.Open();
        Assert.Equal(new uint[] { 0xA, 0xB, 0xC }, GarageDepot.ShowCategory(depot, CubeCategory.Special));
        Assert.Equal(new uint[] { 2, 3, 4, 5, 6, 7, 8, 9 }, GarageDepot.ShowCategory(depot, CubeCategory.Hardware));
        GarageDepot.AddToCart(depot, Laser);
        GarageDepot.AddToCart(depot, Plasma);
        Assert.Equal(new uint[] { 1, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 }, GarageDepot.ShowCategory(depot, CubeCategory.Chassis));
        GarageDepot.AddToCart(depot, Wheel);
        GarageDepot.AddToCart(depot, Wheel);
        GarageDepot.AddToCart(depot, MechLeg);
        GarageDepot.AddToCart(depot, MechLeg);
        GarageDepot.Confirm(depot);

        // 2 x 250 for the weapons and 4 x 100 for the wheels and legs, of the new account's 1000
        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(MechLeg); }, 20), "the cubes were never bought\n" + GarageDepot.Errors());
        Assert.Equal(1u, account.Cubes[Laser]);
        Assert.Equal(1u, account.Cubes[Plasma]);
        Assert.Equal(2u, account.Cubes[Wheel]);
        Assert.Equal(2u, account.Cubes[MechLeg]);
        Assert.Equal(100u, account.SoftCurrency);

        // a third weapon, at 250, past the 100 left, once the depot shows the laser bought and the wallet the 100
        Assert.True(Frames.RunUntil(() => { GarageDepot.ShowCategory(depot, CubeCategory.Hardware); return Array.Find(depot.GetComponentsInChildren<DepotCubeButton>(), b => b.type.ID == Laser).numberOwnesLabel.text == "1"; }, 20), "the depot never showed the laser bought");
        // the purchase's answer lays the depot out again, and the new buttons' add buttons start on the next frame
        EngineHost.RunFrames(1);
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "100", 20), "the wallet never showed the robot points left");
        NotEnoughMoneyDialog notEnough = depot.GetComponentInChildren<DepotCartLayout>().notEnoughGCDialog;
        Assert.False(notEnough.gameObject.activeSelf);
        GarageDepot.AddToCart(depot, Laser);
        Assert.True(notEnough.gameObject.activeSelf, "the cart never said the robot points ran short");
        UIStandIn.Click(GameObject.Find("notEnoughGCDialog/Close"));
        Assert.False(notEnough.gameObject.activeSelf);

        // a chassis cube (10) bought after the refusal
        GarageDepot.ShowCategory(depot, CubeCategory.Chassis);
        GarageDepot.AddToCart(depot, Chassis);
        GarageDepot.Confirm(depot);
        Assert.True(Frames.RunUntil(() => wallet.rpTotalLabel.text == "90", 20), "the chassis cube was never bought\n" + GarageDepot.Errors());
        Assert.Equal(11u, account.Cubes[Chassis]);
        Assert.Equal(1u, account.Cubes[Laser]);
        Assert.False(notEnough.gameObject.activeSelf);
    }
}
}
