using System;
using System.Collections.Generic;
using Simulation;
using UnityEngine;
using Xunit;

// The nano's ally heal in a three-player battle: the lobby hands the robots out under alternating teams, so
// the opponent who queued first is the player's ally and the one who queued next the enemy. The enemy's shot damages
// the ally's lower cube; the player's nano, fired from the robot's control at the ally, sends the healing of its
// cubes (at the catalog's heal rate) to the battle server, whose answer heals them.
namespace Tests.Multiplayer
{
public class NanoHealTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();
    readonly BattleOpponent enemy = new BattleOpponent("enemy-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        enemy.Dispose();
        battle.Dispose();
    }

    [Fact]
    public void TheNanoShotHealsAnAllysDamagedCube()
    {
        Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", "3");
        uint nano = Tests.Battle.Weapons.ArmedPractice.CubeOf(WeaponCategory.NanoBeam);
        battle.Robot = Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (nano, 1, 2, 1));
        PlayerAccount account = GameServicesServer.State.AccountOf(battle.User), theirs = GameServicesServer.State.AccountOf(enemy.User);
        lock (account.Slots) account.Slots[account.SelectedSlot].WeaponOrder = new[] { (int)WeaponCategory.NanoBeam * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium };
        lock (theirs.Slots) theirs.Slots[theirs.SelectedSlot].RobotData = Tests.Battle.PracticeBattle.Robot((GameScenes.Chassis, 1, 1, 1), (GameScenes.Chassis, 1, 2, 1));
        battle.Enter(enemy);
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0 && enemy.Id >= 0, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        MachineViewContext ally = machines.GetMachineView(battle.Opponent.User);
        Assert.True(targets.IsSameGroupAsPlayer(TargetType.Player, battle.Opponent.Id), "the first opponent is not the player's ally");
        Cube cube = ally.pendingEvents[0];

        DamageData shot = new DamageData();
        List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = ally.activeIndex, Position = new Byte3(1, 1, 1), Level = 40 } };
        shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, battle.Root.container.Build<TargetHierarchyMap>().GetStored(TargetType.Player, enemy.Id), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
        enemy.Fire(shot);
        Assert.True(Frames.RunUntil(() => cube.health == 60, 5), "the enemy's hit did not reach the ally: " + cube.health);

        // the nano fires as the laser does (its cube holds the laser's weapon component)
        battle.HoldTheOpponentInTheCrosshair();
        battle.FireTheLaser();

        Assert.True(Frames.RunUntil(() => cube.health == 100, 5), "the ally's cube was not healed: " + cube.health + "\n" + MultiplayerBattle.Errors());
    }
}
}
