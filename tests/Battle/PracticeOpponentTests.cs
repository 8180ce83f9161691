using System;
using UnityEngine;
using Xunit;

// Single-player battle: in the running practice battle the opponent the single-player service sends (the
// player's selected garage robot) is driven by its AI mind along the level's path, sees the player's robot on the
// spawn point once the level's wall no longer hides it, and turns to it. (Its shots at the player, which take the
// robot's cubes, are the cube-loss test's, tests/Battle/CubeLossBattleTests; the player's shots that kill it, the kill
// credited and its machine gone, are the weapon tests', tests/Battle/Weapons, fired from the robot's control.)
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
    public void TheOpponentsAIDrivesItsPathAndSeesThePlayerPastTheWallAndTurnsToIt()
    {
        using (var battle = new PracticeBattle())
        {
            battle.SignIn("practice-" + Guid.NewGuid().ToString("N"));
            // the opponent's robot (the player's selected garage robot) is two jets, one before the other
            battle.Start(PracticeBattle.Robot((PracticeBattle.Jet, 1, 1, 1), (PracticeBattle.Jet, 1, 1, 2)));
            Assert.True(Frames.RunUntil(() => UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>() != null, 10), "no AI opponent");
            Simulation.SinglePlayer.AIMind mind = UnityEngine.Object.FindObjectOfType<Simulation.SinglePlayer.AIMind>();
            Transform opponent = mind.transform;

            // It starts at the path's first node, facing the next one 10 ahead, where the wall hides the player's
            // robot on the spawn point from it; it drives on along its path and sees it past the wall's end.
            Assert.True(Frames.RunUntil(() => mind.IsPlayerFound() || opponent.position.z > 3f, 3), "the AI did not drive its robot: " + opponent.position);
            Assert.False(mind.IsPlayerFound(), "the AI saw the player through the wall");
            Assert.True(Frames.RunUntil(() => mind.IsPlayerFound(), 3), "the AI never saw the player past the wall: " + opponent.position);
            Assert.True(opponent.position.z > 5f, "the AI saw the player from behind the wall: " + opponent.position);
            Assert.True(Frames.RunUntil(() => mind.moveMachine.GetAIInput().horizontalAxis > 0f, 1), "the AI did not turn to the player: " + mind.moveMachine.GetAIInput().forwardAxis);
        }
    }
}
}
