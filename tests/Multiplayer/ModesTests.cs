using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The battle modes' server events in the two-player battle: the lobby tells the battle server the match's
// mode. In a normal battle the opponent's robot drives into the player's team base and out again, and the battle
// server's capture start and stop reach the player's team base service; the player's robot that stays in the
// opponent's base for the full capture wins by the base destroyed; the protonium core spawns at the centre, the
// player's robot picks it up and delivers it in its team's fusion shield.
// In the Pit (picked in the garage's planet dialogue with its key) the player's laser (fired from the robot's control)
// hits the opponent's robot, whose destruction is the player's elimination, and the battle server's leaderboard
// update makes the player the Pit's leader on its HUD.
namespace Tests.Multiplayer
{
public class ModesTests : IDisposable
{
    const int PitKey = -700114580;

    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    void EnterWhenBothSpawned()
    {
        battle.Enter();
        Assert.True(Frames.RunUntil(() => { lock (battle.Opponent.Events) return battle.Opponent.Events.Contains(BattleServer.RegisterNewMachine); }, 20), "the player never spawned\n" + MultiplayerBattle.Errors());
    }

    // a player's id in the battle server's battle
    static int BattleId(string user)
    {
        return Array.Find(BattleServer.Players(), p => p.Name == user).Id;
    }

    // the opponent's robot motion with its body at x along the battle's x axis, as a game streams it
    static byte[] MotionAt(float x)
    {
        Rigidbody body = new GameObject("opponent").AddComponent<Rigidbody>();
        body.position = new Vector3(x, 0f, 0f);
        return new NetworkRigidbodyState(body, Vector3.zero, Vector3.zero, 0f).Serialize();
    }

    // once a robot of each team is in, the battle server's core is placed by the scene's core controller; the player's
    // robot that reaches it picks it up and, carrying it into its team's fusion shield (the scene's), delivers it: the
    // battle server's core expiry despawns it
    [Fact]
    public void TheCoreSpawnsAtTheCentreOnceBothTeamsAreInAndIsPickedUpAndDeliveredInTheShield()
    {
        EnterWhenBothSpawned();
        ProtoniumCoreController core = MultiplayerBattle.View<ProtoniumCoreController>();
        Vector3 shieldAt = MultiplayerBattle.View<AlliesFusionShield>().transform.position;

        Assert.True(Frames.RunUntil(() => core.gameObject.activeSelf, 20), "the core never spawned\n" + MultiplayerBattle.Errors());
        Assert.Equal(Vector3.zero, core.transform.position);

        // the player's robot that reaches it carries it
        Rigidbody robot = battle.Root.container.Build<ApplicationEvents>().GetMachineView(battle.User).moduleList[0].rigidBody;
        Assert.True(Frames.RunUntil(() => { robot.position = Vector3.zero; return core.mcParticles.robotRB == robot; }, 20), "the player did not pick the core up\n" + MultiplayerBattle.Errors());
        Assert.True(core.pickedUpTrail.gameObject.activeSelf);

        Assert.True(Frames.RunUntil(() => { robot.position = shieldAt; return !core.pickedUpTrail.gameObject.activeSelf; }, 20), "the core was not delivered\n" + MultiplayerBattle.Errors());
    }

    [Fact]
    public void TheOpponentInThePlayersBaseStartsAndStopsItsCaptureAndThePlayersFullCaptureWins()
    {
        EnterWhenBothSpawned();
        // the player's team: the id its robot came under from the lobby, the group the game registers it in
        int team = MachineRegistry.GetCurrentMachineId();
        EffectService bases = battle.Root.container.Build<EffectService>();
        bool started = false, stopped = false;
        bases.SubscribeStarted(team, () => started = true);
        bases.SubscribeEnded(team, () => stopped = true);

        battle.Opponent.Move(MotionAt(MultiplayerBattle.Position(BattleModes.BaseX(team))));
        Assert.True(Frames.RunUntil(() => started, 20), "no capture started\n" + MultiplayerBattle.Errors());
        Assert.False(stopped);

        battle.Opponent.Move(MotionAt(0f));
        Assert.True(Frames.RunUntil(() => stopped, 20), "the capture never stopped\n" + MultiplayerBattle.Errors());

        // the player's robot stays in the opponent's base for the full capture: the opponent's base is destroyed
        Rigidbody robot = battle.Root.container.Build<ApplicationEvents>().GetMachineView(battle.User).moduleList[0].rigidBody;
        Vector3 enemyBase = new Vector3(MultiplayerBattle.Position(BattleModes.BaseX(1 - team)), 0f, 0f);
        Assert.True(Frames.RunUntil(() => { robot.position = enemyBase; return battle.Root._guiScreenManager.GetActiveScreen() == GuiScreens.BattleStatsScreen; }, 25), "no base-destroyed win\n" + MultiplayerBattle.Errors());
        Assert.Equal(Simulation.GameStateResult.Won.ToString(), battle.Root.container.Build<GameEndState>().GetResultName());
    }

    // The leaderboard update names the player the Pit's leader and shows the leader's eliminations on the Pit's HUD;
    // the opponent's surrender then wins the Pit through the Pit's own handler.
    [Fact]
    public void ThePlayersEliminationLeadsThePitAndTheOpponentsSurrenderWinsIt()
    {
        battle.Mode = GameModeType.Pit;
        battle.ChooseMode = () =>
        {
            Tests.Garage.GarageRoot.Press(MultiplayerBattle.PlanetKey);
            Tests.Garage.GarageRoot.Press(PitKey);
        };
        battle.ArmWithLaser();
        EnterWhenBothSpawned();
        Simulation.Pit.PitModeHudView hud = MultiplayerBattle.View<Simulation.Pit.PitModeHudView>();
        Assert.Equal(GameModeType.Pit, WorldSwitcher.GetGameMode());
        int me = BattleId(battle.User);
        int leader = -1;
        battle.Root.container.Build<ISaveService>().LeaderChanged += id => leader = id;

        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
        battle.HoldTheOpponentInTheCrosshair();
        battle.FireTheLaser();
        Assert.True(Frames.RunUntil(() => { lock (battle.Opponent.Events) return battle.Opponent.Events.Contains(BattleServer.DestroyCube); }, 20), "the shot never hit");
        battle.Opponent.Send(BattleServer.MachineDestroyed, new byte[1]);
        Assert.True(Frames.RunUntil(() => leader == me, 20), "the player does not lead the Pit\n" + MultiplayerBattle.Errors());
        Assert.Equal("1", hud.leaderLabel.text);

        battle.Opponent.Surrender();
        GameEndState end = battle.Root.container.Build<GameEndState>();
        Assert.True(Frames.RunUntil(() => end.GetHasEnded(), 20), "the Pit did not end\n" + MultiplayerBattle.Errors());
        Assert.Equal(Simulation.GameStateResult.Won.ToString(), end.GetResultName());
    }
}
}
