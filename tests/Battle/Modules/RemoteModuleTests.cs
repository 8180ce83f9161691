using System;
using System.Reflection;
using Simulation;
using Tests.Multiplayer;
using UnityEngine;
using Xunit;

// The other player's modules in the two-player battle: the opponent's robot is a module cube, and what
// its game sends as the module's engine broadcasts it comes back from the battle server to the player's game:
// the cloak fades the opponent's robot out with its module's fade material, and the teleport hides the robot
// while it flies and shows it where it lands, and the shield it places opens when its module is pressed again.
namespace Tests.Battle.Modules
{
    public class RemoteModuleTests : IDisposable
    {
        // the game services' cloak and teleport module cubes
        const uint Cloak = 0xB, Teleport = 0xC;
        readonly MultiplayerBattle _battle = new MultiplayerBattle();

        public void Dispose()
        {
            _battle.Dispose();
        }

        // The opponent's robot, of one module cube, once spawned: its first renderer.
        Renderer StartOpponent(uint cube)
        {
            _battle.OpponentRobot = PracticeBattle.Robot((cube, 1, 1, 1));
            _battle.Enter();
            ApplicationEvents machines = _battle.Root.container.Build<ApplicationEvents>();
            Assert.True(Frames.RunUntil(() => machines.GetMachineView(_battle.Opponent.User)?.activeIndex >= 0 && _battle.Opponent.Id >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
            return machines.GetMachineView(_battle.Opponent.User).renderers[0];
        }

        [Fact]
        public void TheOpponentsCloakFadesItsRobotOut()
        {
            Material theirs = StartOpponent(Cloak).material;

            _battle.Opponent.Send(BattleServer.BroadcastInvisible, new CommandData(_battle.Opponent.Id, 5f).Serialize());

            Assert.True(Frames.RunUntil(() => theirs.shader.name == "cloak", 3), "the opponent's robot did not fade out\n" + MultiplayerBattle.Errors());
        }

        [Fact]
        public void TheOpponentsTeleportHidesItsRobotUntilItLands()
        {
            Renderer theirs = StartOpponent(Teleport);
            ProjectileStateMessage teleport = new ProjectileStateMessage();

            teleport.SetState(true, _battle.Opponent.Id, 0);
            _battle.Opponent.Send(BattleServer.BroadcastActivateTeleportEffect, teleport.Serialize());
            Assert.True(Frames.RunUntil(() => !theirs.enabled, 3), "the opponent's robot was not hidden\n" + MultiplayerBattle.Errors());

            teleport.SetState(false, _battle.Opponent.Id, 0);
            _battle.Opponent.Send(BattleServer.BroadcastActivateTeleportEffect, teleport.Serialize());
            Assert.True(Frames.RunUntil(() => theirs.enabled, 3), "the opponent's robot was not shown again\n" + MultiplayerBattle.Errors());
        }

        // The opponent's shield flies to where it aimed (far off), and opens there at once when its module is pressed again.
        [Fact]
        public void TheOpponentsShieldOpensWhenItsModuleIsPressedAgain()
        {
            // the opponent's player id is not 0 (the ids the battle server gives go on from the last battle's)
            typeof(BattleServer).GetField("nextId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 1);
            StartOpponent(Cloak);

            _battle.Opponent.Send(BattleServer.ShieldSpawned, new TransformSnapshot().Set(Vector3.zero, Vector3.forward * 500f, Quaternion.identity, _battle.Opponent.Id, 0).Serialize());
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<ShieldEntity>() != null, 3), "no shield of the opponent's placed\n" + MultiplayerBattle.Errors());
            IPlayerProfile shield = UnityEngine.Object.FindObjectOfType<ShieldEntity>();
            Assert.True(Frames.RunUntil(() => shield.GetVelocity().z > 0f, 1), "the opponent's shield did not fly\n" + MultiplayerBattle.Errors());
            _battle.Opponent.Send(BattleServer.BroadcastOpenShield, new ShieldOpenEventArgs(_battle.Opponent.Id, 0, Quaternion.identity).Serialize());

            Assert.True(Frames.RunUntil(() => shield.IsJumping(), 1), "the opponent's shield did not open\n" + MultiplayerBattle.Errors());
        }
    }
}
