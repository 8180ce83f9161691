using System;
using UnityEngine;
using Xunit;

// A team base's cubes shot by the player in the two-player battle: the player's laser, fired from the robot's
// control (the robot placed with the other team's base between its laser and the crosshair's aim, out of the base's
// capture radius), sends the shot at the base to the battle server, whose destroy-base-cube event to everyone reaches
// the team-base command, which strikes the base's hit cube (its health as the client keeps it), and the base cube the
// player destroyed is reported to the battle server as protonium destroyed (one cube, of the other team's base).
namespace Tests.Multiplayer
{
public class TeamBaseTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void ThePlayersLaserStrikesTheOtherTeamsBaseReportedAsProtoniumDestroyed()
    {
        battle.ArmWithLaser();
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        TargetHierarchyMap bases = battle.Root.container.Build<TargetHierarchyMap>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && bases.CountStored(TargetType.TeamBase) == 2 && machines.GetMachineView(battle.User)?.activeIndex >= 0, 20), "the team bases were not placed\n" + MultiplayerBattle.Errors());
        int enemy = 1 - targets.GetPlayerGroup();
        Cube cube = battle.Root.container.Build<TargetViewRegistry>().GetView(TargetType.TeamBase, bases.GetStored(TargetType.TeamBase, enemy)).GetChunkData(new Byte3(1, 1, 1)).GetOwner();
        Assert.True(cube.health > 0);

        // the laser 15 m behind the base's cube on the line from the crosshair's aim through it
        Simulation.IAimingVariablesComponent aim = machines.GetMachineView(battle.User).machineObject.GetComponentInChildren<Simulation.WeaponMonoBehaviour>();
        Assert.True(Frames.RunUntil(() => aim.targetPoint != Vector3.zero, 5), "the laser takes no aim");
        Vector3 hit = battle.Root.container.Build<BoardService>().GetRegisteredObject(TargetType.TeamBase, enemy).transform.position + VoxelMath.ToWorldPosition(new Byte3(1, 1, 1), TargetType.TeamBase);
        battle.FireTheLaser(hit + (hit - aim.targetPoint).normalized * 15f);
        Assert.True(Frames.RunUntil(() => cube.health == 0, 5), "the laser did not strike the base: " + cube.health + "\n" + MultiplayerBattle.Errors());

        BattlePlayer me = Array.Find(BattleServer.Players(), p => p.Name == battle.User);
        uint report = (uint)NetworkEvents.NetworkEvent.AwardTeamBaseProtoniumDestroyedRequest;
        byte[] payload = null;
        Assert.True(Frames.RunUntil(() => { lock (me.Unanswered) payload = me.Unanswered.Find(e => e.Key == report).Value; return payload != null; }, 5), "no protonium destroyed reported");
        PlayerStatsMessage2 stats = new PlayerStatsMessage2(payload);
        Assert.Equal(1, stats.GetIdentifier());
        Assert.Equal(enemy, stats.GetKind());
    }
}
}
