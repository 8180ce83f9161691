using System;
using UnityEngine;
using Xunit;

// Drive the robot (job 17), in the running practice battle: the player holds a movement key; the battle's
// input engine hands it to the robot's machine controls, the robot's jet reads the direction it fires on
// (a jet left at its first facing fires on "up") and pushes the robot along the jet's forward axis, up to
// the jet's top speed.
namespace Tests.Battle
{
    public class DriveTests : IDisposable
    {
        readonly PracticeBattle _battle = new PracticeBattle();

        public void Dispose()
        {
            EngineHost.SetAxis(ResourceStrings.Lookup(-700097325), 0f);
            _battle.Dispose();
        }

        [Fact]
        public void HoldingTheUpKeyFiresTheRobotsJetAndPushesTheRobot()
        {
            _battle.SignIn("drive-" + Guid.NewGuid().ToString("N"));
            PracticeBattle.AddJet(PracticeBattle.CubeAsset(PracticeBattle.Jet, 1f));
            _battle.Start(PracticeBattle.Robot((PracticeBattle.Jet, 1, 1, 1)));
            Rigidbody robot = _battle.Mine.moduleList[0].rigidBody;
            Frames.RunUntil(() => false, 0.5f);
            Assert.Equal(0f, robot.velocity.z, 2);

            // The key bound to the character input's jump axis.
            EngineHost.SetAxis(ResourceStrings.Lookup(-700097325), 1f);

            Assert.True(Frames.RunUntil(() => robot.velocity.z > 9f, 3), "the jet did not push the robot: " + robot.velocity);
            Assert.True(robot.velocity.z < 10.5f);
        }
    }
}
