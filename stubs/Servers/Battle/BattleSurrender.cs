// Stand-in battle server: a team's surrender vote, as the client's vote runs it. A player's surrender request starts
// its team's vote with the player's own yes, and its team's players get the vote started (the initiator's player id,
// then the votes so far); in a running vote it is the player's yes. A teammate's vote cast (yes or no; its game casts
// no when the vote's time runs out) is added, and the team's players get the votes so far. Once every player of the
// team has voted yes, the team surrenders: the game ends lost for it and won for the others. A no declines the
// surrender: the team's players get the initiator's player id and the game time (their next vote's cooldown).
using System;
using System.Collections.Generic;
using System.IO;

public static class BattleSurrender
{
    public const uint SurrenderVoteStarted = 115, SurrenderVoteCast = 116, CurrentSurrenderVotes = 117, SurrenderDeclined = 119;

    sealed class Vote
    {
        public BattlePlayer Initiator;
        public readonly List<BattlePlayer> Voters = new List<BattlePlayer>();
        public readonly List<bool> Votes = new List<bool>();
    }

    // each team's running vote
    static readonly Dictionary<int, Vote> votes = new Dictionary<int, Vote>();

    public static void Requested(BattlePlayer player)
    {
        Add(player, true, true);
    }

    public static void Cast(BattlePlayer player, byte[] payload)
    {
        Add(player, payload.Length > 0 && payload[0] != 0, false);
    }

    static void Add(BattlePlayer player, bool yes, bool request)
    {
        int team = BattleModes.Team(player);
        BattlePlayer[] members = Array.FindAll(BattleServer.Players(), p => p.Name != null && BattleModes.Team(p) == team);
        uint told;
        byte[] sofar;
        bool surrendered;
        int initiator;
        lock (votes)
        {
            // a vote whose initiator is no longer in the battle (a battle that is over) is not running
            Vote vote;
            bool running = votes.TryGetValue(team, out vote) && Array.IndexOf(members, vote.Initiator) >= 0;
            if (!running)
            {
                if (!request) return;
                votes[team] = vote = new Vote { Initiator = player };
            }
            if (vote.Voters.Contains(player)) return;
            vote.Voters.Add(player);
            vote.Votes.Add(yes);
            told = running ? CurrentSurrenderVotes : SurrenderVoteStarted;
            initiator = vote.Initiator.Id;
            sofar = Votes(initiator, vote.Votes);
            surrendered = yes && Array.TrueForAll(members, vote.Voters.Contains);
            if (!yes || surrendered) votes.Remove(team);
        }
        foreach (BattlePlayer p in members) p.Send(told, sofar);
        if (surrendered) BattleServer.End(team);
        else if (!yes)
        {
            MemoryStream declined = new MemoryStream();
            BinaryWriter w = new BinaryWriter(declined);
            w.Write(initiator);
            w.Write(BattleServer.GameTime);
            foreach (BattlePlayer p in members) p.Send(SurrenderDeclined, declined.ToArray());
        }
    }

    // the initiator's player id, the count of votes, then each vote
    static byte[] Votes(int initiator, List<bool> cast)
    {
        MemoryStream snapshot = new MemoryStream();
        BinaryWriter w = new BinaryWriter(snapshot);
        w.Write(initiator);
        w.Write(cast.Count);
        foreach (bool vote in cast) w.Write(vote);
        return snapshot.ToArray();
    }
}
