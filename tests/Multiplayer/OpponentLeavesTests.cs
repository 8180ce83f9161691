using UnityEngine;
using Xunit;

// The other player leaving a running multiplayer battle: the battle server unregisters it with the player,
// whose battle takes its robot out and runs on.
namespace Tests.Multiplayer
{
public class OpponentLeavesTests : System.IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    // the minimap hears the leave once the removal has taken the robot's marker out of its updates, and its update
    // runs on (it polled the player it had just forgotten and stopped with a KeyNotFoundException)
    [Fact]
    public void TheOpponentLeavesAndThePlayersBattleRunsOn()
    {
        battle.Enter();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
        GameObject theirs = machines.GetMachineView(battle.Opponent.User).machineObject;

        battle.Opponent.Leave();

        Assert.True(Frames.RunUntil(() => !theirs.activeInHierarchy, 10), "the opponent's robot stayed\n" + MultiplayerBattle.Errors());
        Frames.RunUntil(() => false, 1);
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception:"));
    }
}
}
