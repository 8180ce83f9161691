using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The base fusion shields (job 20) in the two-player battle: the server's shield states (each team's flag), the
// shield-state event the battle's handler takes, turn the player's team's shield (the scene's) off and on again, and
// the shield's sound plays at the team's base. The battle server sends no such event of its own (nothing the client
// sends or shows says when a team's shield goes down), so the test sends it through the server's connections.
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
        Action<bool> states = up =>
        {
            bool[] flags = { true, true };
            flags[team] = up;
            foreach (BattlePlayer player in BattleServer.Players()) player.Send((uint)NetworkEvents.NetworkEvent.SetShieldStates, new ShieldStatesEventArgs(flags).Serialize());
        };

        states(false);
        Assert.True(Frames.RunUntil(() => !shield.gameObject.activeSelf, 5), "the shield did not go down\n" + MultiplayerBattle.Errors());
        GameObject teamBase = battle.Root.container.Build<BoardService>().acop(TargetType.TeamBase, team);
        HashSet<KeyValuePair<string, GameObject>> playing = (HashSet<KeyValuePair<string, GameObject>>)typeof(Fabric.EventManager).GetField("_playing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Fabric.EventManager.Instance);
        lock (playing) Assert.Contains(new KeyValuePair<string, GameObject>(AudioFabricEvent.Name(AudioFabricGameEvents.FusionShieldOff), teamBase), playing);

        states(true);
        Assert.True(Frames.RunUntil(() => shield.gameObject.activeSelf, 5), "the shield did not come up\n" + MultiplayerBattle.Errors());
    }
}
}
