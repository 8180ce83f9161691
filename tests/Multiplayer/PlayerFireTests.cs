using System;
using Simulation;
using UnityEngine;
using Xunit;

// In the multiplayer battle: the player's robot carries the game services' laser cube (type 2, a
// medium laser, as the program's cube assets arm it) on its chassis, in its weapon order; its laser, fired from
// the robot's control, strikes the opponent's robot, the shot's damage goes to the battle server, which sends the
// struck cubes to everyone as destroyed: the opponent's robot on the player's client loses its cubes and dies, and
// the player gets the kill.
namespace Tests.Multiplayer
{
public class PlayerFireTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void ThePlayersLaserKillsTheOpponentsRobot()
    {
        battle.ArmWithLaser();
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        MachineViewContext mine = machines.GetMachineView(battle.User), theirs = machines.GetMachineView(battle.Opponent.User);
        IShootingComponent robotsLaser = mine.machineObject.GetComponentInChildren<LaserWeaponMonoBehaviour>();

        battle.HoldTheOpponentInTheCrosshair();
        battle.FireTheLaser();

        Assert.True(Frames.RunUntil(() => robotsLaser.justFired, 2), "the laser did not fire\n" + MultiplayerBattle.Errors());
        Assert.True(Frames.RunUntil(() => !theirs.machineObject.activeSelf, 5), "the opponent's robot did not die: " + theirs.pendingEvents[0].health + "\n" + MultiplayerBattle.Errors());
        Assert.Equal(0, theirs.pendingEvents[1].health);
        // the kill is the player's (counted under its battle id)
        Assert.True(Frames.RunUntil(() => battle.Root.container.Build<IntCounterMap>().Get(targets.GetPlayerId()) == 1, 3), "no kill");
    }
}
}
