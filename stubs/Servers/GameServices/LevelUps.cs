// Stand-in for the game's Photon web services: operation 70, the player's level-up still to be shown
// (parameter 80: whether there is one; 81 the level reached, 82 the new CPU maximum, 83 the rewards).
// A level-up is told once: answering it clears it. Grant records one for a player, as the end of a
// battle that levels the player up does.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class LevelUps
{
    sealed class LevelUp
    {
        public int Level;
        public int CpuMaximum;
        public int Rewards;
    }

    static readonly Dictionary<string, LevelUp> pending = new Dictionary<string, LevelUp>();

    public static void Grant(string userName, int level, int cpuMaximum, int rewards)
    {
        lock (pending) pending[userName] = new LevelUp { Level = level, CpuMaximum = cpuMaximum, Rewards = rewards };
    }

    [GameOperation(GameServicesServer.WebServicesApp, 70)]
    public static OperationResponse Answer(GameSession session, OperationRequest request)
    {
        LevelUp levelUp;
        lock (pending)
        {
            if (!pending.TryGetValue(session.UserName, out levelUp)) return GameServicesServer.Answer(80, false);
            pending.Remove(session.UserName);
        }
        return GameServicesServer.Answer(80, true, 81, levelUp.Level, 82, levelUp.CpuMaximum, 83, levelUp.Rewards);
    }
}
