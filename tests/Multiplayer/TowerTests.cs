using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The fusion towers (job 20) in the two-player battle: a shot at a tower goes to the battle server (the player's as
// the weapons' tower damage command sends it, the opponent's as its game would), and the server hands the hit cubes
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
        battle.Enter();
        Simulation.NormalModeBattleStatsView hud = MultiplayerBattle.View<Simulation.NormalModeBattleStatsView>();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && GameObject.Find(ResourceStrings.Lookup(-700155066) + "mid") != null && battle.Opponent.Id >= 0, 20), "the towers were not built\n" + MultiplayerBattle.Errors());
        TargetHierarchyMap ids = battle.Root.container.Build<TargetHierarchyMap>();
        Func<LayerPosition, Cube> cube = lane => battle.Root.container.Build<TargetViewRegistry>().GetView(TargetType.FusionTower, (int)lane).GetChunkData(new Byte3(1, 1, 1)).GetOwner();
        Cube mid = cube(LayerPosition.mid), top = cube(LayerPosition.top);
        Assert.Equal(5, mid.health);
        Func<LayerPosition, int, DamageData> shot = (lane, shooter) =>
        {
            DamageData data = new DamageData();
            List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = (int)lane, Position = new Byte3(1, 1, 1), Level = 5 } };
            data.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, ids.GetStored(TargetType.Player, shooter), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
            return data;
        };
        Dictionary<int, bool> minimap = (Dictionary<int, bool>)typeof(MinimapView).GetField("_towerTeams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MultiplayerBattle.View<MinimapView>());

        battle.Root.container.Build<CommandFactory2>().Build<FusionTowerDamageCommand>().Inject(shot(LayerPosition.mid, targets.GetPlayerId())).Execute();
        Assert.True(Frames.RunUntil(() => mid.health == 0, 5), "the hit did not reach the tower: " + mid.health + "\n" + MultiplayerBattle.Errors());
        Assert.True(Frames.RunUntil(() => minimap.ContainsKey((int)LayerPosition.mid), 5), "the tower was not captured\n" + MultiplayerBattle.Errors());
        Assert.True(minimap[(int)LayerPosition.mid]);
        Assert.True(Frames.RunUntil(() => hud.protonivityTeamLabel.text.StartsWith(1.5f.ToString("0.0")), 5), "the team's protonivity did not grow: " + hud.protonivityTeamLabel.text + "\n" + MultiplayerBattle.Errors());
        Assert.StartsWith(1f.ToString("0.0"), hud.protonivityEnemyLabel.text);

        battle.Opponent.Send(BattleServer.FireWeaponAtTower, shot(LayerPosition.top, battle.Opponent.Id).Serialize());
        Assert.True(Frames.RunUntil(() => minimap.ContainsKey((int)LayerPosition.top), 5), "the opponent's tower was not captured\n" + MultiplayerBattle.Errors());
        Assert.False(minimap[(int)LayerPosition.top]);
        Assert.Equal(0, top.health);
    }
}
}
