using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Multiplayer battles: in the garage the player presses the battle button; the
// battle countdown screen queues the player in the lobby, the match with the other player is made, and both are sent
// on to the battle server: the multiplayer battle's scene starts its root, both robots are built from their saved models
// and spawned where the battle server places them, and the battle's fusion towers stand where it puts them.
namespace Tests.Multiplayer
{
public class MultiplayerBattleTests : IDisposable
{
    readonly MultiplayerBattle battle = new MultiplayerBattle();

    public void Dispose()
    {
        battle.Dispose();
    }

    [Fact]
    public void TheBattleButtonQueuesAndBothRobotsSpawnInTheBattle()
    {
        battle.Enter();

        // on the spawn points the battle server handed out (clear of the origin the robots are built at, a player
        // id apart along x): the player's own as the server answers its spawn request, the other's as the server
        // registers it
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        float spacing = MultiplayerBattle.Position(160);
        Func<string, float> placed = name => machines.GetMachineView(name) == null ? 0f : machines.GetMachineView(name).moduleList[0].rigidBody.position.x;
        Assert.True(Frames.RunUntil(() => placed(battle.User) > spacing / 2 && placed(battle.Opponent.User) > spacing / 2, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        Assert.Equal(spacing, Math.Abs(placed(battle.User) - placed(battle.Opponent.User)), 1);
        Assert.Equal(2, machines.GetMachineView(battle.Opponent.User).machineModel.GetCubes().GetCubeCount());
    }

    [Fact]
    public void TheBattleServersFusionTowersStandInTheirLanes()
    {
        battle.Enter();

        // the server's answer to the towers' request, built from the model the lobby sent, one a lane
        Func<string, GameObject> tower = lane => GameObject.Find(ResourceStrings.Lookup(-700155066) + lane);
        Assert.True(Frames.RunUntil(() => tower("top") != null && tower("mid") != null && tower("bot") != null, 20), "the towers were not built\n" + MultiplayerBattle.Errors());
        Assert.Equal(MultiplayerBattle.Position(-320), tower("top").transform.position.z, 1);
        Assert.Equal(0f, tower("mid").transform.position.z, 1);
        Assert.Equal(MultiplayerBattle.Position(320), tower("bot").transform.position.z, 1);
    }

    // the game is on once the player's robot spawns (the battle server sends the game time); the player holds
    // the key the jets of the robot (two jet cubes) fire on and they push the robot, the server takes the input
    // change and tells the opponent, and the robot's motion reaches the opponent under the player's id
    [Fact]
    public void TheRobotDrivesAndTheOpponentHearsItsInputAndMotion()
    {
        battle.Robot = Tests.Battle.PracticeBattle.Robot((GameScenes.Jet, 1, 1, 1), (GameScenes.Jet, 1, 2, 1));
        battle.Enter();
        // the player's id is the spawn's; the opponent hears of the player's robot
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        Assert.True(Frames.RunUntil(() => { lock (battle.Opponent.Events) return targets.IsReady() && battle.Opponent.Events.Contains(BattleServer.RegisterNewMachine); }, 20), "the player never spawned\n" + MultiplayerBattle.Errors());
        Rigidbody robot = battle.Root.container.Build<ApplicationEvents>().GetMachineView(battle.User).moduleList[0].rigidBody;

        // the key bound to the character input's forward axis, which a forward-facing jet fires on (the engine's
        // reset lets go of it)
        EngineHost.SetAxis(ResourceStrings.Lookup(-700097312), 1f);

        Assert.True(Frames.RunUntil(() => robot.velocity.z > 9f, 3), "the jets did not push the robot: " + robot.velocity);
        lock (battle.Opponent.Events) Assert.Contains(BattleServer.OnServerReceivedInputChange, battle.Opponent.Events);
        lock (battle.Opponent.Motion) Assert.Contains(battle.Opponent.Motion, m => m[0] == targets.GetPlayerId());
    }

    // the other way: the opponent's robot moves in the player's battle as the motion the opponent's game
    // streams says (its position, played back once the battle holds 20 states of it)
    [Fact]
    public void TheOpponentsRobotMovesAsItsStreamedMotionSays()
    {
        battle.Enter();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
        Rigidbody theirs = machines.GetMachineView(battle.Opponent.User).moduleList[0].rigidBody;
        Rigidbody motion = new GameObject("motion").AddComponent<Rigidbody>();
        float x = theirs.position.x;

        for (int i = 0; i < 40 && theirs.position.z < 5f; i++)
        {
            motion.position = new Vector3(x, 0f, i * 0.5f);
            battle.Opponent.Move(new NetworkRigidbodyState(motion, Vector3.zero, motion.position, Time.time).Serialize());
            Frames.RunUntil(() => false, 0.1f);
        }

        Assert.InRange(theirs.position.z, 5f, 20f);
        Assert.Equal(x, theirs.position.x, 1);
    }

    // legs: the opponent's robot (two insect leg cubes), moved from the network, has its legs put their feet
    // on the ground under it
    [Fact]
    public void TheOpponentsRobotPutsItsLegsFeetOnTheGround()
    {
        battle.OpponentRobot = Tests.Battle.PracticeBattle.Robot((GameScenes.InsectLeg, 1, 1, 1), (GameScenes.InsectLeg, 1, 2, 1));
        battle.Enter();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
        Rigidbody theirs = machines.GetMachineView(battle.Opponent.User).moduleList[0].rigidBody;
        Simulation.CubeLeg[] legs = theirs.GetComponentsInChildren<Simulation.CubeLeg>();

        Assert.True(Frames.RunUntil(() => Array.TrueForAll(legs, l => Math.Abs(l.footPosition.y + 2f) < 0.1f), 3), "the legs did not reach the ground: " + theirs.position + " " + string.Join(" ", Array.ConvertAll(legs, l => l.footPosition)));
    }

    // the opponent's shots at the player's robot go to the battle server as its weapon sends them, which
    // hands the hit cubes to the player as destroyed cubes: a hit short of a cube's health leaves it damaged, the
    // robot whose last cube is lost dies (its body hidden), and three seconds on its respawn countdown asks for the
    // respawn, which brings it back whole, its centre of mass on the server's respawn point
    [Fact]
    public void TheOpponentsShotsKillTheRobotAndItRespawns()
    {
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User) != null, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        MachineViewContext mine = machines.GetMachineView(battle.User);
        TargetHierarchyMap ids = battle.Root.container.Build<TargetHierarchyMap>();
        Cube cube = mine.pendingEvents[0], above = mine.pendingEvents[1];
        Action<int, byte> shoot = (damage, y) =>
        {
            DamageData shot = new DamageData();
            List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = mine.activeIndex, Position = new Byte3(1, y, 1), Level = damage } };
            shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, ids.GetStored(TargetType.Player, battle.Opponent.Id), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, y);
            battle.Opponent.Fire(shot);
        };

        shoot(40, 1);
        Assert.True(Frames.RunUntil(() => cube.health == 60, 5), "the hit did not reach the robot: " + cube.health);
        shoot(100, 1);
        Assert.True(Frames.RunUntil(() => cube.health == 0, 5), "the cube was not lost: " + cube.health);
        Assert.True(mine.machineObject.activeSelf);
        shoot(100, 2);
        Assert.True(Frames.RunUntil(() => !mine.machineObject.activeSelf, 5), "the robot did not die\n" + MultiplayerBattle.Errors());

        // the respawn countdown (three seconds from the death) asks for the respawn
        Assert.False(Frames.RunUntil(() => mine.machineObject.activeSelf, 2.5f), "the robot respawned before its countdown");
        Assert.True(Frames.RunUntil(() => mine.machineObject.activeSelf, 3), "the dead robot did not respawn\n" + MultiplayerBattle.Errors());
        Assert.Equal(100, cube.health);
        Assert.Equal(100, above.health);
        Assert.Equal(MultiplayerBattle.Position(Array.Find(BattleServer.Players(), p => p.Name == battle.User).SpawnPoint), mine.moduleList[0].rigidBody.worldCenterOfMass.x, 1);
    }

    // the player's robot (the game services' teleport module cube, in its weapon order) teleports, and
    // on its way the opponent (its robot a teleport module cube too) shoots it dead; the robot that respawns is shown
    // again, off the teleport's transit layer, and moves under physics
    [Fact]
    public void ARobotKilledWhileItTeleportsRespawnsShown()
    {
        uint teleport = Tests.Battle.Weapons.ArmedPractice.CubeOf(WeaponCategory.TeleportModule);
        battle.Robot = battle.OpponentRobot = Tests.Battle.PracticeBattle.Robot((teleport, 1, 1, 1));
        PlayerAccount account = GameServicesServer.State.AccountOf(battle.User);
        lock (account.Slots) account.Slots[account.SelectedSlot].WeaponOrder = new[] { (int)WeaponCategory.TeleportModule * WeaponOrder.WEAPON_ORDER_MULTIPLIER + (int)WeaponSize.Medium };
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0 && battle.Opponent.Id >= 0, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        MachineViewContext mine = machines.GetMachineView(battle.User);
        Rigidbody robot = mine.moduleList[0].rigidBody;
        // once the module's stats have loaded, what the weapon switch does when the module's key is pressed
        Frames.RunUntil(() => false, 1.5f);
        battle.Root.container.Build<ModuleEvents>().SwitchToModule(ModuleType.TeleportModule);
        Assert.True(Frames.RunUntil(() => robot.isKinematic, 1), "the robot did not teleport\n" + MultiplayerBattle.Errors());

        DamageData shot = new DamageData();
        List<ChunkInfo> hits = new List<ChunkInfo> { new ChunkInfo { Id = mine.activeIndex, Position = new Byte3(1, 1, 1), Level = mine.pendingEvents[0].health } };
        shot.Fill(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.up, battle.Root.container.Build<TargetHierarchyMap>().GetStored(TargetType.Player, battle.Opponent.Id), new WeaponSubCategory(WeaponCategory.LaserCannon, WeaponSize.Small), hits, 1f);
        battle.Opponent.Fire(shot);
        Assert.True(Frames.RunUntil(() => !mine.machineObject.activeSelf, 5), "the robot did not die\n" + MultiplayerBattle.Errors());
        Assert.True(Frames.RunUntil(() => mine.machineObject.activeSelf, 6), "the dead robot did not respawn\n" + MultiplayerBattle.Errors());

        Assert.True(Frames.RunUntil(() => Array.TrueForAll(mine.renderers.ToArray(), r => r.enabled) && !robot.isKinematic, 3), "the respawned robot stayed hidden or held: " + robot.isKinematic + "\n" + MultiplayerBattle.Errors());
        Assert.NotEqual(PhysicsLayers.ExcludedColliders, robot.gameObject.layer);
    }

    // a team's surrender: three players, the lobby's teams make the opponent who queued first the player's
    // ally and the next the enemy. The ally surrenders: the battle server starts the team's vote, which shows on the
    // player's vote view, and the game goes on until the player votes yes with its vote key: the team surrenders, the
    // game is lost for the player and its ally and won for the enemy
    [Fact]
    public void ATeamsSurrenderVoteLosesTheGameForTheTeamAndWinsItForTheOther()
    {
        Environment.SetEnvironmentVariable("STANDIN_MATCH_PLAYERS", "3");
        using (BattleOpponent enemy = new BattleOpponent("enemy-" + Guid.NewGuid().ToString("N")))
        {
            battle.Enter(enemy);
            TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
            ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
            Assert.True(Frames.RunUntil(() => targets.IsReady() && battle.Root.container.Build<LobbyStartCountdown>().IsStopped() && machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0 && enemy.Id >= 0, 20), "the game never started\n" + MultiplayerBattle.Errors());
            Assert.True(targets.IsSameGroupAsPlayer(TargetType.Player, battle.Opponent.Id), "the first opponent is not the player's ally");
            SurrenderVoteView vote = MultiplayerBattle.View<SurrenderVoteView>();
            GameEndState end = battle.Root.container.Build<GameEndState>();

            battle.Opponent.Surrender();
            Assert.True(Frames.RunUntil(() => vote.gameObject.activeSelf, 5), "no vote shown\n" + MultiplayerBattle.Errors());
            Assert.Equal("1/1", vote.votesLabel.text);
            Assert.False(Frames.RunUntil(() => end.GetHasEnded(), 1), "the game ended before the player voted");

            // the key bound to the character input's accept-surrender axis (the engine's reset lets go of it)
            EngineHost.SetAxis(ResourceStrings.Lookup(-700097125), 1f);
            Assert.True(Frames.RunUntil(() => end.GetHasEnded(), 10), "the game did not end\n" + MultiplayerBattle.Errors());
            Assert.Equal(Simulation.GameStateResult.Lost.ToString(), end.GetResultName());
            lock (battle.Opponent.Events) Assert.Contains(BattleServer.GameLost, battle.Opponent.Events);
            lock (enemy.Events) Assert.Contains(BattleServer.GameWon, enemy.Events);
        }
    }

    // the clock-cycle weights the battle server sends (a list of award kinds and their weights, which it has none of
    // its own to send, so the test sends it through the player's connection) reach the overclocker: an empty list is
    // taken without a fault, and the next list's weight counts
    [Fact]
    public void AnEmptyListOfClockCycleWeightsIsTakenAndTheNextListsWeightCounts()
    {
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        Assert.True(Frames.RunUntil(() => targets.IsReady(), 20), "the battle did not start\n" + MultiplayerBattle.Errors());
        BattlePlayer mine = Array.Find(BattleServer.Players(), p => p.Name == battle.User);
        mine.Send((uint)NetworkEvents.NetworkEvent.AwardedClockCyclesPerPlayerList, new WeightedIndexData(new List<int>(), new List<float>()).Serialize());
        mine.Send((uint)NetworkEvents.NetworkEvent.AwardedClockCyclesPerPlayerList, new WeightedIndexData(new List<int> { (int)CellKind.HealingAssist }, new List<float> { 2f }).Serialize());

        AbilityService overclocker = battle.Root.container.Build<AbilityService>();
        float cycles = 0f;
        Assert.True(Frames.RunUntil(() => overclocker.TryCalculateClockCycles(0, 0, CellKind.HealingAssist, 3, out cycles), 5), "the weight was not taken\n" + MultiplayerBattle.Errors());
        Assert.Equal(6f, cycles);
        lock (EngineHost.Log) Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Exception"));
    }

    // the player's laser, fired from the robot's control, hits the opponent's robot, and the battle server
    // scores the hit cubes to the player (the stats update); the opponent surrenders: the battle server ends the game
    // with each player's score (the result's award added), and the player's game-won handler opens the battle stats
    // screen, where each player's row shows the player's score and the player's level progress the experience its
    // score brought; the stats panel's confirm button goes back to the garage
    [Fact]
    public void TheOpponentsSurrenderWinsTheGameAndTheStatsScreenShowsTheScores()
    {
        battle.ArmWithLaser();
        battle.Enter();
        TargetRegistry targets = battle.Root.container.Build<TargetRegistry>();
        ApplicationEvents machines = battle.Root.container.Build<ApplicationEvents>();
        Assert.True(Frames.RunUntil(() => targets.IsReady() && machines.GetMachineView(battle.Opponent.User)?.activeIndex >= 0, 20), "the robots were not spawned\n" + MultiplayerBattle.Errors());
        battle.HoldTheOpponentInTheCrosshair();
        battle.FireTheLaser();
        BattlePlayer mine = Array.Find(BattleServer.Players(), p => p.Name == battle.User), theirs = Array.Find(BattleServer.Players(), p => p.Name == battle.Opponent.User);
        Assert.True(Frames.RunUntil(() => mine.HitCubes > 0, 5), "the laser hit nothing\n" + MultiplayerBattle.Errors());

        battle.Opponent.Surrender();

        GameEndState end = battle.Root.container.Build<GameEndState>();
        Assert.True(Frames.RunUntil(() => end.GetHasEnded(), 20), "the game did not end\n" + MultiplayerBattle.Errors());
        Assert.Equal(Simulation.GameStateResult.Won.ToString(), end.GetResultName());
        Assert.True(Frames.RunUntil(() => battle.Root._guiScreenManager.GetActiveScreen() == GuiScreens.BattleStatsScreen, 5), "no stats screen\n" + MultiplayerBattle.Errors());
        EngineHost.RunFrames(1);
        Assert.Equal(mine.HitCubes * BattleAwards.CubeScore + BattleAwards.WinScore, mine.Score);
        Assert.Equal(mine.Score.ToString(), GameObject.Find(battle.User + "/scoreLabel").GetComponent<UILabel>().text);
        Assert.Equal(BattleAwards.LossScore.ToString(), GameObject.Find(battle.Opponent.User + "/scoreLabel").GetComponent<UILabel>().text);
        // a new account's level 0 runs from 0 to the levels table's 1000 points
        Assert.Equal(mine.Score / 1000f, MultiplayerBattle.View<HUDPlayerLevelProgress>().playerLevelProgressBar.value, 3);

        // the player clicks the stats panel's confirm button; the garage scene loads and its root opens again
        UIStandIn.Click(GameObject.Find("ConfirmButton"));
        Assert.True(Frames.RunUntil(() => EngineHost.CurrentScene == GameScenes.Garage, 5), "still in " + EngineHost.CurrentScene);
        Tests.Garage.GarageRoot.WaitUntilOpen();
    }
}
}
