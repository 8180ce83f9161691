// Stand-in for the game's Photon web services: operation 70, the player's level-up still to be shown
// (parameter 80: whether there is one; 81 the level reached, 82 its CPU maximum, 83 the rewards: none). The
// player's level is the last of the levels table (operation 3) whose points the experience its battles
// awarded (BattleAwards) has reached. A level-up is told once: a level above the one last told is answered
// and becomes the one told.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class LevelUps
{
    // a level's keys in the levels table: the points it starts at and the CPU it allows
    const string Points = "-700085861", Cpu = "-700085775";

    // the level the experience has reached
    public static int LevelOf(uint experience)
    {
        int level = 0;
        foreach (KeyValuePair<string, Hashtable> entry in GameServicesServer.State.Table(3))
        {
            int number = int.Parse(entry.Key);
            if (number > level && experience >= Convert.ToUInt32(entry.Value[Points])) level = number;
        }
        return level;
    }

    // whether the player has reached a level not yet told
    public static bool Pending(PlayerAccount account)
    {
        lock (account) return LevelOf(account.Experience) > account.Level;
    }

    [GameOperation(GameServicesServer.WebServicesApp, 70)]
    public static OperationResponse Answer(GameSession session, OperationRequest request)
    {
        PlayerAccount account = session.Account;
        int level;
        lock (account)
        {
            level = LevelOf(account.Experience);
            if (level <= account.Level) return GameServicesServer.Answer(80, false);
            account.Level = level;
        }
        Hashtable reached = GameServicesServer.State.Table(3)[level.ToString()];
        return GameServicesServer.Answer(80, true, 81, level, 82, Convert.ToInt32(reached[Cpu]), 83, 0);
    }
}
