using System;
using Simulation.SinglePlayer;
using UnityEngine;
using Xunit;

// Take damage, lose cubes, die and respawn (job 19), in the running practice battle: the AI opponent's shot at the
// player's robot goes to the practice loopback's server side as the weapon sends it, which hands the cubes it
// destroys back to the robot. The robot is built with both cubes of its saved form (two stacked chassis cubes).
// A hit short of a cube's health leaves it damaged; a cube whose health runs out is lost while the robot goes
// on, and the robot whose last cube is lost dies: its body is hidden and the AI is credited with the kill. Three seconds
// on, its respawn countdown asks for the respawn, which brings the robot back whole on the level's respawn point.
namespace Tests.Battle
{
    public class CubeLossBattleTests : IDisposable
    {
        const int Me = 0, MyMachine = 0, Opponent = 1, OpponentMachine = 2;

        readonly PracticeBattle _battle = new PracticeBattle();

        public void Dispose()
        {
            _battle.Dispose();
        }

        void Shoot(int damage, byte y = 1)
        {
            _battle.Shoot(MyMachine, OpponentMachine, damage, y);
        }

        [Fact]
        public void TheOpponentsShotsDamageTheRobotsCubeAndItsLossKillsTheRobot()
        {
            _battle.Start(_battle.SignIn("hit-" + Guid.NewGuid().ToString("N")));
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<AIMind>() != null, 10), "no AI opponent");
            Assert.Equal(Me, _battle.Root.container.Build<TargetRegistry>().GetPlayerId());
            Assert.Equal(2, _battle.Mine.pendingEvents.Count);
            Cube cube = _battle.Mine.pendingEvents[0];
            Cube above = _battle.Mine.pendingEvents[1];
            GameObject robot = _battle.Mine.machineObject;
            Assert.Equal(100, cube.health);

            Shoot(40);
            Assert.Equal(60, cube.health);
            Assert.True(robot.activeSelf);

            Shoot(300);
            Assert.Equal(0, cube.health);
            Assert.Equal(100, above.health);
            Assert.True(robot.activeSelf);

            Shoot(300, 2);
            Assert.Equal(0, above.health);
            Assert.False(robot.activeSelf);
            Assert.Equal(1, _battle.Root.container.Build<IntCounterMap>().Get(Opponent));

            // the respawn countdown (three seconds from the death) asks for the respawn
            Assert.False(Frames.RunUntil(() => robot.activeSelf, 2.5f), "the robot respawned before its countdown");
            Assert.True(Frames.RunUntil(() => robot.activeSelf, 2), "the dead robot did not respawn");
            Assert.Equal(100, cube.health);
            Assert.Equal(100, above.health);
            Assert.Equal(40f, _battle.Mine.moduleList[0].rigidBody.position.x, 0);
        }
    }
}
