using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// The depot cart (job 9): in the garage, the player adds a laser cube to the cart with its robot-point button
// and confirms the cart; the garage's cart inventory buys it from the game services, which take the price
// from the player's wallet and hold the cube.
namespace Tests.Garage
{
public class Garage9Tests : IDisposable
{
    public Garage9Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void ACubeAddedToTheCartIsBoughtWithRobotPoints()
    {
        // the laser cube (id 3) in the depot at 250 robot points; the player holds 1000, and the cube data and
        // prices are loaded afresh, as by a new program
        string user = "depot-" + Guid.NewGuid().ToString("N");
        GameServicesServer.State.Table(4)["00000003"] = new Hashtable { { "-700084720", 250 }, { "-700084711", 5 } };
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.SoftCurrency = 1000;
        CachedGameData.cubeStats = null;
        GarageLogIn.LogIn(user);

        // the depot's button of the laser cube (id 3), its robot-point add button sending to the cart panel: the
        // depot lays its buttons out not on opening but on the next load of the unlocked items (after a redeemed
        // code, a robot bought or a level-up)
        DepotCartListener cart = UnityEngine.Object.FindObjectOfType<DepotCartListener>();
        GameObject depotCube = new GameObject("DepotCube");
        depotCube.AddComponent<DepotCubeButton>().type = new CubeTypeID(3);
        GameObject rpButton = new GameObject("RP");
        rpButton.transform.parent = depotCube.transform;
        UIAddToCartButton add = rpButton.AddComponent<UIAddToCartButton>();
        add.listenerParent = cart.transform;
        add.currencyType = CurrencyType.SC;
        EngineHost.RunFrames(1);

        UIStandIn.Click(rpButton);
        UIStandIn.Click(cart.GetComponentInChildren<UIProcessCartButton>().gameObject);

        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(3); }, 20), "the cube was never bought\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(1u, account.Cubes[3]);
        Assert.Equal(750u, account.SoftCurrency);
    }
}
}
