using System;
using System.Linq;
using Mothership;
using UnityEngine;
using Xunit;

// The tech tree: the player clicks the garage's tech tree button, which shows the tech tree screen; its
// layout lays out a hex for each node of the tree the game services hold (a node for each cube of the cube list),
// and a node the player's level reaches shows as unlocked. Nothing in the code unlocks a node.
namespace Tests.Garage
{
public class TechTreeTests : IDisposable
{
    public TechTreeTests()
    {
        GarageLogIn.Start();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheTechTreeButtonShowsANodeForEachCubeUnlockedAtThePlayersLevel()
    {
        GarageLogIn.LogIn("techtree-" + Guid.NewGuid().ToString("N"));

        UIStandIn.Click(GameObject.Find("TechTreeButton"));
        TechTree tree = Tests.Social.GarageScene.Find<TechTree>();
        Assert.True(tree.gameObject.activeSelf, "the tech tree button did not show the tech tree");
        uint[] cubes = GameServicesServer.State.Table(2).Keys.Select(id => Convert.ToUInt32(id, 16)).OrderBy(id => id).ToArray();
        Func<TechTreeCubeButton[]> nodes = () => Array.FindAll(tree.GetComponentsInChildren<TechTreeCubeButton>(), b => b.gameObject.activeSelf);
        Assert.True(Frames.RunUntil(() => nodes().Length == cubes.Length, 20), "the nodes were never laid out\n" + string.Join("\n", EngineHost.Log.FindAll(l => l.StartsWith("Error") || l.StartsWith("Exception"))));
        Assert.Equal(cubes, nodes().Select(node => node.type.ID).OrderBy(id => id));
        foreach (TechTreeCubeButton node in nodes())
        {
            // the state shown: a copy of the button's purchased state
            Assert.Equal(node.purchasedState.name + "(Clone)", node.GetComponentInChildren<TechTreeItemState>().name);
        }
    }
}
}
