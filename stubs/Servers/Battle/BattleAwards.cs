// Stand-in battle server: the battle's awards. A player's score is its experience (the client's award commands take
// the score as the player's experience). Each cube a player's shot at other players hits scores it CubeScore (the
// server keeps no cube health: a cube hit counts as destroyed); every player gets the shooter's stats update (its
// destroyed cubes and its score). At the game's end each player of the battle scores WinScore or LossScore for the
// result, every player gets each player's score update, and the score is kept as experience on the player's account
// of the game services (LevelUps reads it).
using System;
using System.IO;

public static class BattleAwards
{
    public const uint UpdateGameStats = 99, UpdateGameScore = 121;
    // the game's stat of the cubes destroyed (InGameStatId)
    public const byte DestroyedCubes = 1;
    public const int CubeScore = 10, WinScore = 500, LossScore = 250;

    // A shot at players: the count of its hit cubes (after the four vectors, shooter, weapon and time) scores the shooter.
    public static void Shot(BattlePlayer shooter, byte[] shot)
    {
        if (shot.Length < 68) return;
        int cubes = BitConverter.ToInt32(shot, 64);
        MemoryStream stats = new MemoryStream();
        BinaryWriter w = new BinaryWriter(stats);
        lock (shooter)
        {
            shooter.HitCubes += cubes;
            shooter.Score += cubes * CubeScore;
            // the player, the stat, its value and the player's score so far
            w.Write(shooter.Id);
            w.Write(DestroyedCubes);
            w.Write((uint)shooter.HitCubes);
            w.Write((uint)shooter.Score);
        }
        BattleServer.ToAll(UpdateGameStats, stats.ToArray());
    }

    // The game's end, lost for the losing team and won for the others: each player's result is awarded once and its
    // score kept as experience; then every player's score to everyone.
    public static void GameEnded(BattlePlayer[] all, int losingTeam)
    {
        foreach (BattlePlayer p in all)
        {
            int award;
            lock (p)
            {
                if (p.Awarded || p.Name == null) continue;
                p.Awarded = true;
                p.Score += BattleModes.Team(p) == losingTeam ? LossScore : WinScore;
                award = p.Score;
            }
            if (!GameServicesServer.State.HasAccount(p.Name)) continue;
            PlayerAccount account = GameServicesServer.State.AccountOf(p.Name);
            lock (account) account.Experience += (uint)award;
        }
        foreach (BattlePlayer p in all)
        {
            MemoryStream score = new MemoryStream();
            BinaryWriter w = new BinaryWriter(score);
            lock (p)
            {
                w.Write(p.Id);
                w.Write((uint)p.Score);
            }
            BattleServer.ToAll(UpdateGameScore, score.ToArray());
        }
    }
}
