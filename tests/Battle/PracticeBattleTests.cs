using System;
using Simulation.SinglePlayer;
using UnityEngine;
using Xunit;

// Practice battle against the AI: the practice scene's root starts, builds the player's own robot
// (saved and registered for practice) and, over the practice loopback, places it on the level's spawn point;
// it asks the single-player service for an opponent, and the robot the service sends is built into the level
// at the start of one of the level's paths, driven by an AI mind and registered under its name.
namespace Tests.Battle
{
public class PracticeBattleTests : IDisposable
{
    readonly PracticeBattle _battle = new PracticeBattle();

    public void Dispose()
    {
        _battle.Dispose();
    }

    [Fact]
    public void ThePracticeBattleBuildsTheOpponentTheServiceSendsOnTheLevelsPath()
    {
        byte[] robot = _battle.SignIn("practice-" + Guid.NewGuid().ToString("N"));
        _battle.Start(robot);

        Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
        Frames.RunUntil(() => false, 1);
        AIMind mind = UnityEngine.Object.FindObjectOfType<AIMind>();
        Assert.Equal(1, mind.aiIndex);
        Assert.Equal("opponent", MachineRegistry.GetDisplayName("opponent"));
        // Placed on the level's spawn point by the practice loopback's spawn chain.
        Vector3 placed = _battle.Mine.moduleList[0].rigidBody.position;
        Assert.Equal(40f, placed.x, 0);
        Assert.Equal(60f, placed.z, 0);
    }
}
}
