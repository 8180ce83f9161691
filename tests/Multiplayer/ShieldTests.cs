using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The base fusion shields in the two-player battle: the server's shield states (each team's flag), the
// shield-state event the battle's handler takes, turn the player's team's shield (the scene's) off and on again, and
// the shield's sound plays at the team's base. The battle server sends no such event of its own (nothing the client
// sends or shows says when a team's shield goes down), so the test sends it through the server's connections. The
// shield heals the player's robot inside it while it is up.
namespace Tests.Multiplayer
{
public class ShieldTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void TheShieldStatesTurnThePlayersTeamShieldOffAndOn()
    {
        battle.Enter();
        AlliesFusionShield shield = MultiplayerBattle.View<AlliesFusionShield>();
        TargetHierarchyMap bases = battle.Root.container.Build<TargetHierarchyMap>();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && bases.CountStored(TargetType.TeamBase) == 2, 20), "the team bases were not placed\n" + MultiplayerBattle.Errors());
        int team = targets.GetPlayerGroup();

        States(team, false);
        Assert.True(Frames.RunUntil(() => !shield.gameObject.activeSelf, 5), "the shield did not go down\n" + MultiplayerBattle.Errors());
        GameObject teamBase = battle.Root.container.Build<BoardService>().GetRegisteredObject(TargetType.TeamBase, team);
        HashSet<KeyValuePair<string, GameObject>> playing = (HashSet<KeyValuePair<string, GameObject>>)typeof(Fabric.EventManager).GetField("_playing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Fabric.EventManager.Instance);
        lock (playing) Assert.Contains(new KeyValuePair<string, GameObject>(AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOff), teamBase), playing);

        States(team, true);
        Assert.True(Frames.RunUntil(() => shield.gameObject.activeSelf, 5), "the shield did not come up\n" + MultiplayerBattle.Errors());
    }

    // The player's robot in its team's shield is healed (the tier's healing a second, at the cubes' heal rate, sent as
    // its own healing to the battle server, whose answer heals it): its lower cube, lost to the opponent's shot, comes
    // back whole while the shield is up, not while it is down.
    [Fact]
    public void TheTeamsShieldHealsThePlayersRobotWhileItIsUp()
    {
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User) != null && battle.Opponent.Id >= 0, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        MachineViewContext mine = machines.GetMachineView(battle.User);
        Cube cube = mine.pendingEvents[0];
        DamageData shot = new DamageData();
        List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = mine.activeIndex, Position = new Byte3(1, 1, 1), Level = 100 } };
        shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, battle.Root.container.Build<TargetHierarchyMap>().GetStored(TargetType.Player, battle.Opponent.Id), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
        battle.Opponent.Fire(shot);
        Assert.True(Frames.RunUntil(() => cube.health == 0, 5), "the opponent's shot did not take the cube: " + cube.health);
        AlliesFusionShield shield = MultiplayerBattle.View<AlliesFusionShield>();
        Rigidbody robot = mine.moduleList[0].rigidBody;

        States(targets.GetPlayerGroup(), false);
        Assert.False(Frames.RunUntil(() => { robot.position = shield.transform.position; return cube.health > 0; }, 2), "the robot was healed while its shield was down");
        Assert.False(shield.gameObject.activeSelf);

        States(targets.GetPlayerGroup(), true);
        Assert.True(Frames.RunUntil(() => { robot.position = shield.transform.position; return cube.health == 100; }, 5), "the robot was not healed in its shield: " + cube.health + "\n" + MultiplayerBattle.Errors());
    }

    // the battle server's shield states: the player's team's flag as given, the other team's up
    static void States(int team, bool up)
    {
        bool[] flags = { true, true };
        flags[team] = up;
        foreach (BattlePlayer player in BattleServer.Players()) player.Send((uint)NetworkEvents.NetworkEvent.SetShieldStates, new ShieldStatesEventArgs(flags).Serialize());
    }
}
}
