using System;
using UnityEngine;
using Xunit;

// Single-player battle (job 15): in the running practice battle the opponent the single-player service sends (the
// player's selected garage robot) is driven by its AI mind along the level's path, sees the player's robot, turns
// to it and shoots at it. (The player's shots that kill it, the kill credited and its machine gone, are the weapon
// tests', tests/Battle/Weapons, fired from the robot's control.)
namespace Tests.Battle
{
public class PracticeOpponentTests : IDisposable
{
    public PracticeOpponentTests()
    {
        GameServicesServer.Start();
        PlayerEvriVexServer.Start();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    [Fact]
    public void TheOpponentsAIDrivesItsRobotTowardItsPathsNextNode()
    {
        using (var battle = new PracticeBattle())
        {
            battle.SignIn("practice-" + Guid.NewGuid().ToString("N"));
            // the opponent's robot (the player's selected garage robot) stands on a jet
            battle.Start(PracticeBattle.Robot((PracticeBattle.Chassis, 1, 2, 1), (PracticeBattle.Jet, 1, 1, 1)));
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>() != null, 10), "no AI opponent");
            Transform opponent = UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>().transform;

            // It starts at the path's first node, facing the next one 10 ahead.
            Assert.True(Frames.RunUntil(() => opponent.position.z > 5f, 3), "the AI did not drive its robot: " + opponent.position);
        }
    }

    [Fact]
    public void TheOpponentsAISeesThePlayerTurnsToItAndItsLaserShootsAtIt()
    {
        using (var battle = new PracticeBattle())
        {
            battle.SignIn("practice-" + Guid.NewGuid().ToString("N"));
            // the opponent (the player's selected garage robot) carries a laser on its chassis, facing its path
            battle.Start(PracticeBattle.Robot((PracticeBattle.Chassis, 1, 1, 1), (PracticeBattle.Laser, 1, 2, 1)));
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>() != null, 10), "no AI opponent");
            Simulation.SinglePlayer.AIMind mind = UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>();
            // the player's robot held behind the level's wall (to the right of the opponent's path), then 30 ahead of the
            // opponent, a little to the right
            Rigidbody opponent = mind.GetComponent<Rigidbody>(), mine = battle.Mine.moduleList[0].rigidBody;
            mine.isKinematic = true;
            Vector3 place = new Vector3(30f, 0f, 30f);
            Func<bool> hold = () => { mine.position = opponent.position + place; return false; };
            // (while the laser's pooled shots are made and switched off)
            Frames.RunUntil(hold, 1.5f);
            Assert.False(mind.IsPlayerFound(), "the AI saw the player through the wall");
            place = new Vector3(0.3f, 0f, 30f);

            Simulation.LaserProjectileMonoBehaviour shot = null;
            Assert.True(Frames.RunUntil(() => hold() || (shot = UnityEngine.Object.FindObjectOfType<Simulation.LaserProjectileMonoBehaviour>()) != null, 2), "the AI did not shoot");
            Assert.True(mind.IsPlayerFound());
            // its laser's shot stops on the player's robot
            Frames.RunUntil(() => hold() || !shot.gameObject.activeSelf, 1);
            Assert.InRange(shot.transform.position.z - opponent.position.z, 29f, 31f);
            Assert.True(mind.moveMachine.GetAIInput().horizontalAxis > 0f, "the AI did not turn to the player");
        }
    }
}
}
