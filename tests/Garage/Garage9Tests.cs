using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// The depot cart (job 9): in the garage, the player opens the depot with its key, picks the weapons' category,
// adds a laser cube to the cart with its robot-point button and confirms the cart; the garage's cart inventory
// buys it from the game services, which take the price from the player's wallet and hold the cube.
namespace Tests.Garage
{
public class Garage9Tests : IDisposable
{
    const int DepotKey = -700118695;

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
        // the laser cube (id 3), unlocked for the player, in the depot at 250 robot points; the player holds
        // 1000, and the cube data, prices and unlocked items are loaded afresh, as by a new program
        string user = "depot-" + Guid.NewGuid().ToString("N");
        GameServicesServer.State.Table(4)["00000003"] = new Hashtable { { "-700084720", 250 }, { "-700084711", 5 } };
        PlayerAccount account = GameServicesServer.State.AccountOf(user);
        account.SoftCurrency = 1000;
        account.Unlocked.Add(3);
        CachedGameData.cubeStats = null;
        CachedGameData.ownedIds = null;
        GarageLogIn.LogIn(user);
        GarageRoot.WaitUntilOpen();

        CubeDepot depot = Tests.Social.GarageScene.Find<CubeDepot>();
        GarageRoot.Press(DepotKey);
        Assert.True(Frames.RunUntil(() => depot.IsActive(), 10), "the depot never opened");
        UIStandIn.Click(Array.Find(depot.GetComponentsInChildren<UICubeCategoryButton>(), b => b.cubeCategory == CubeCategory.Hardware).gameObject);
        Func<DepotCubeButton> laser = () => Array.Find(depot.GetComponentsInChildren<DepotCubeButton>(), b => b.type.ID == 3);
        Assert.True(Frames.RunUntil(() => laser() != null, 20), "the depot never laid out the laser's button\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        EngineHost.RunFrames(1);

        UIStandIn.Click(laser().rpButton);
        UIStandIn.Click(depot.GetComponentInChildren<UIProcessCartButton>().gameObject);

        Assert.True(Frames.RunUntil(() => { lock (account.Cubes) return account.Cubes.ContainsKey(3); }, 20), "the cube was never bought\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(1u, account.Cubes[3]);
        Assert.Equal(750u, account.SoftCurrency);
    }
}
}
