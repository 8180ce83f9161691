using System;
using ExitGames.Client.Photon;
using Mothership;
using UnityEngine;
using Xunit;

// The tech tree (job 12): the garage's tech tree screen lays out a hex for each node of the tree the game
// services hold, at the node's place, and a node the player's level reaches shows as unlocked.
namespace Tests.Garage
{
public class Garage12Tests : IDisposable
{
    public Garage12Tests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheTechTreeShowsTheServicesNodesUnlockedAtThePlayersLevel()
    {
        // two nodes of the tree: the laser (3) and plasma (4) cubes, side by side
        GameServicesServer.State.Table(0)["3"] = new Hashtable { { "-700110815", 1 }, { "-700107582", 1 } };
        GameServicesServer.State.Table(0)["4"] = new Hashtable { { "-700110815", 2 }, { "-700107582", 1 } };
        CachedGameData.cubeInfos = null;
        GarageLogIn.LogIn("techtree-" + Guid.NewGuid().ToString("N"));

        TechTree tree = Tests.Social.GarageScene.Find<TechTree>();
        GarageRoot.Get<GuiScreenManager>().SetScreenState(GuiScreens.TechTree, GuiInputType.Show);
        Func<TechTreeCubeButton[]> nodes = () => Array.FindAll(tree.GetComponentsInChildren<TechTreeCubeButton>(), b => b.gameObject.activeSelf && (b.type.ID == 3 || b.type.ID == 4));
        Assert.True(Frames.RunUntil(() => nodes().Length == 2, 20), "the nodes were never laid out\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        foreach (TechTreeCubeButton node in nodes())
        {
            // the state shown: a copy of the button's purchased state
            Assert.Equal(node.purchasedState.name + "(Clone)", node.GetComponentInChildren<TechTreeItemState>().name);
        }
    }
}
}
