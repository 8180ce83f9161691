using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The fusion towers in the two-player battle: a shot at a tower goes to the battle server (the player's laser,
// fired from the robot's control at the tower on the crosshair's line, as its hit sends it; the opponent's as its game
// would), and the server hands the hit cubes
// to every player as destroyed tower cubes: the hit takes the unowned tower cube's health (the level times the
// unowned scale), and the tower falls to the shooter's team: the server says it respawned under that team, which the
// player's minimap shows as the player's tower or the enemy's; the team that holds a tower has its protonivity grow
// by the towers' upgrade, shown on the HUD.
namespace Tests.Multiplayer
{
public class TowerTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void ShotsAtTowersCaptureThemForTheShootersTeam()
    {
        // holding one tower scales the team's protonivity by 1.5 (the game services' tower upgrades), on the HUD's panel
        GameServicesServer.State.Table(55)["1"] = new ExitGames.Client.Photon.Hashtable { { "protonivityMultiplier", 1.5f }, { "protonivityBonus", 0f } };
        battle.ArmWithLaser();
        battle.Enter();
        Simulation.NormalModeBattleStatsView hud = MultiplayerBattle.View<Simulation.NormalModeBattleStatsView>();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && GameObject.Find(ResourceStrings.Lookup(-700155066) + "mid") != null && battle.Opponent.Id >= 0, 20), "the towers were not built\n" + MultiplayerBattle.Errors());
        TargetHierarchyMap ids = battle.Root.container.Build<TargetHierarchyMap>();
        Func<LayerPosition, Cube> cube = lane => battle.Root.container.Build<TargetViewRegistry>().GetView(TargetType.FusionTower, (int)lane).GetChunkData(new Byte3(1, 1, 1)).GetOwner();
        Cube bot = cube(LayerPosition.bot), top = cube(LayerPosition.top);
        Assert.Equal(5, bot.health);
        Dictionary<int, bool> minimap = (Dictionary<int, bool>)typeof(MinimapView).GetField("_towerTeams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MultiplayerBattle.View<MinimapView>());

        // the bottom lane's tower stands on the crosshair's line, 20 m out
        battle.FireTheLaser();
        Assert.True(Frames.RunUntil(() => bot.health == 0, 5), "the laser did not hit the tower: " + bot.health + "\n" + MultiplayerBattle.Errors());
        Assert.True(Frames.RunUntil(() => minimap.ContainsKey((int)LayerPosition.bot), 5), "the tower was not captured\n" + MultiplayerBattle.Errors());
        Assert.True(minimap[(int)LayerPosition.bot]);
        Assert.True(Frames.RunUntil(() => hud.protonivityTeamLabel.text.StartsWith(1.5f.ToString("0.0")), 5), "the team's protonivity did not grow: " + hud.protonivityTeamLabel.text + "\n" + MultiplayerBattle.Errors());
        Assert.StartsWith(1f.ToString("0.0"), hud.protonivityEnemyLabel.text);

        DamageData shot = new DamageData();
        List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = (int)LayerPosition.top, Position = new Byte3(1, 1, 1), Level = 5 } };
        shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, ids.GetStored(TargetType.Player, battle.Opponent.Id), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
        battle.Opponent.Send(BattleServer.FireWeaponAtTower, shot.Serialize());
        Assert.True(Frames.RunUntil(() => minimap.ContainsKey((int)LayerPosition.top), 5), "the opponent's tower was not captured\n" + MultiplayerBattle.Errors());
        Assert.False(minimap[(int)LayerPosition.top]);
        Assert.Equal(0, top.health);
    }
}
}
