// Stand-in battle server: the game mode's events of the battle. The lobby tells the battle its game mode when it
// makes the match (the game's GameModeType numbers). Plain: the rules are only what the client's events carry.
// Team modes (normal, ranked, classic): the two teams (a player's team is the one the lobby dealt its robot) have a
// base each, a base's distance along x either side of the origin; the normal and ranked battles tell each
// validated player where the bases stand (the team base event: both bases' compressed position and rotation, then
// sequence, time, duration, active and intensity). A robot whose relayed position is inside the
// other team's base captures it: the capture starts, a section is taken every SectionSeconds while the robot
// stays, the last one completes the capture and the robot's team wins (the scores (BattleAwards), won and lost by base
// destroyed, then the end of the game and the awards' flush); a robot that leaves stops its capture, which starts over on its return.
// Each capture event goes to every player: the base's team, the capturing player, the sections taken, then two
// unused ids.
// The protonium core (normal and ranked battles) spawns at the centre once a robot of each team is in the battle;
// a robot that reaches it picks it up (every player is told the carrier's player id) and, taking it into its
// team's shield, delivers it: the core is gone.
// The Pit: each player plays for itself. A destroyed machine is an elimination for the player whose shot hit it
// last: its eliminations and streak go up, the victim's streak ends, and every player gets the leaderboard update
// (scorer, its eliminations and streak, victim, the player in first place). A Pit spawn request also gets the
// Pit's state: each player's eliminations and streak, then the player in first place (-1: nobody scored yet).
using System;
using System.Collections.Generic;
using System.IO;

public static class BattleModes
{
    public const uint Normal = 0, Ranked = 1, ClassicMode = 2, Pit = 3;
    public const uint TeamBase = 24, GameWonBaseDestroyed = 48, GameLostBaseDestroyed = 49, TeamBaseCaptureStart = 56,
        TeamBaseCaptureStop = 58, TeamBaseSectionComplete = 59, TeamBaseFinalSectionComplete = 60, PitLeaderBoardUpdate = 123,
        PitModeState = 125, EnterShieldWithCore = 101, PickupCore = 102, PreSpawnCoreNotification = 105, SpawnCore = 106,
        CoreExpired = 107;
    // a base's distance from the origin along x and its radius, in compressed position units
    public const short BaseDistance = 960, BaseRadius = 160, CoreRadius = 80;
    public const int Sections = 3;
    public const double SectionSeconds = 5;

    public static uint Mode;
    // the protonium core: out on the ground or carried (its carrier's player id, -1: on the ground)
    static bool coreOut;
    static int carrier = -1;
    static readonly object core = new object();

    public static void NewMatch(uint mode)
    {
        Mode = mode;
        BattleTowers.NewMatch();
        lock (core)
        {
            coreOut = false;
            carrier = -1;
        }
    }

    static bool TeamMode
    {
        get { return Mode != Pit; }
    }

    public static short BaseX(int team)
    {
        return (short)(team == 0 ? -BaseDistance : BaseDistance);
    }

    public static void Validated(BattlePlayer player)
    {
        if (Mode != Normal && Mode != Ranked) return;
        MemoryStream bases = new MemoryStream();
        BinaryWriter w = new BinaryWriter(bases);
        for (int team = 0; team < 2; team++)
        {
            w.Write(BaseX(team)); w.Write((short)0); w.Write((short)0);
            w.Write((short)0); w.Write((short)0); w.Write((short)0);
        }
        w.Write(0);
        w.Write(0f);
        w.Write(0f);
        w.Write(true);
        w.Write(byte.MaxValue);
        player.Send(TeamBase, bases.ToArray());
    }

    // Once a robot of each team is in a normal or ranked battle, the core spawns at the centre (the warning, then
    // its compressed position); a robot that spawns while it is on the ground is told where it is.
    public static void Spawned(BattlePlayer player)
    {
        if (Mode != Normal && Mode != Ranked) return;
        BattlePlayer[] all = BattleServer.Players();
        lock (core)
        {
            if (coreOut)
            {
                if (carrier < 0) player.Send(SpawnCore, new byte[6]);
                return;
            }
            if (!Array.Exists(all, p => p.Spawned && Team(p) == 0) || !Array.Exists(all, p => p.Spawned && Team(p) == 1)) return;
            coreOut = true;
            BattleServer.ToAll(PreSpawnCoreNotification, new byte[1]);
            BattleServer.ToAll(SpawnCore, new byte[6]);
        }
    }

    // The core's carrier took it into its team's shield: the core is gone.
    public static void CoreDelivered(BattlePlayer player)
    {
        lock (core)
        {
            if (!coreOut || carrier != player.Id) return;
            coreOut = false;
            carrier = -1;
        }
        BattleServer.ToAll(CoreExpired, new byte[1]);
    }

    // A robot's motion (time sync, elapsed time, the compressed aim point, then the body's compressed position)
    // picks the core up when the robot reaches it on the ground, and moves its capture on.
    public static void Moved(BattlePlayer player, byte[] motion)
    {
        if (!TeamMode || motion.Length < 28) return;
        short x = BitConverter.ToInt16(motion, 22), z = BitConverter.ToInt16(motion, 26);
        lock (core)
        {
            if (coreOut && carrier < 0 && x * x + z * z <= CoreRadius * CoreRadius)
            {
                carrier = player.Id;
                BattleServer.ToAll(PickupCore, new[] { (byte)player.Id });
            }
        }
        int team = Team(player), enemy = 1 - team;
        bool inside = Math.Pow(x - BaseX(enemy), 2) + Math.Pow(z, 2) <= BaseRadius * BaseRadius;
        lock (player)
        {
            if (inside && !player.Capturing)
            {
                player.Capturing = true;
                player.CaptureStarted = DateTime.UtcNow;
                player.Sections = 0;
                BattleServer.ToAll(TeamBaseCaptureStart, Capture(enemy, player));
            }
            else if (inside)
            {
                int taken = Math.Min(Sections, (int)((DateTime.UtcNow - player.CaptureStarted).TotalSeconds / SectionSeconds));
                while (player.Sections < taken)
                {
                    player.Sections++;
                    BattleServer.ToAll(player.Sections < Sections ? TeamBaseSectionComplete : TeamBaseFinalSectionComplete, Capture(enemy, player));
                }
                if (player.Sections == Sections)
                {
                    player.Capturing = false;
                    BattleAwards.GameEnded(BattleServer.Players(), enemy);
                    foreach (BattlePlayer p in BattleServer.Players())
                    {
                        p.Send(Team(p) == team ? GameWonBaseDestroyed : GameLostBaseDestroyed, new[] { (byte)team });
                        p.Send(BattleServer.EndGame, new[] { (byte)team });
                        p.Send(BattleServer.BonusesFlushDone, new[] { (byte)team });
                    }
                }
            }
            else if (player.Capturing)
            {
                player.Capturing = false;
                BattleServer.ToAll(TeamBaseCaptureStop, Capture(enemy, player));
            }
        }
    }

    // the player's team, as the lobby dealt it (the group the game registers its robot in)
    public static int Team(BattlePlayer player)
    {
        return Lobby.Team(player.Name);
    }

    static byte[] Capture(int baseTeam, BattlePlayer player)
    {
        MemoryStream capture = new MemoryStream();
        BinaryWriter w = new BinaryWriter(capture);
        w.Write(baseTeam);
        w.Write(player.Id);
        w.Write((uint)player.Sections);
        w.Write(0);
        w.Write(0);
        return capture.ToArray();
    }

    // A shot at players (the shooter's machine after the four vectors; the hit cubes from byte 68, each the target's
    // machine first): the shooter is the last to have hit each target. A player's machine id is twice its player id,
    // as the client numbers them (its machine is the player's left child).
    public static void Shot(byte[] shot)
    {
        if (Mode != Pit || shot.Length < 68) return;
        int shooter = BitConverter.ToInt32(shot, 48) / 2;
        int count = BitConverter.ToInt32(shot, 64);
        foreach (BattlePlayer p in BattleServer.Players())
        {
            for (int i = 0; i < count && 68 + i * 12 + 4 <= shot.Length; i++)
            {
                if (BitConverter.ToInt32(shot, 68 + i * 12) == p.Id * 2) p.LastShooter = shooter;
            }
        }
    }

    // A destroyed machine in the Pit is an elimination (true: the game goes on); in the other modes it is not
    // the mode's.
    public static bool Destroyed(BattlePlayer victim)
    {
        if (Mode != Pit) return false;
        BattlePlayer[] all = BattleServer.Players();
        BattlePlayer scorer = Array.Find(all, p => p.Id == victim.LastShooter && p != victim);
        victim.LastShooter = -1;
        victim.Streak = 0;
        if (scorer == null) return true;
        scorer.Eliminations++;
        scorer.Streak++;
        MemoryStream update = new MemoryStream();
        BinaryWriter w = new BinaryWriter(update);
        w.Write((byte)scorer.Id);
        w.Write((uint)scorer.Eliminations);
        w.Write((uint)scorer.Streak);
        w.Write((byte)victim.Id);
        w.Write((byte)Leader(all));
        BattleServer.ToAll(PitLeaderBoardUpdate, update.ToArray());
        return true;
    }

    public static void PitSpawn(BattlePlayer player)
    {
        BattlePlayer[] all = BattleServer.Players();
        MemoryStream state = new MemoryStream();
        BinaryWriter w = new BinaryWriter(state);
        w.Write((byte)all.Length);
        foreach (BattlePlayer p in all)
        {
            w.Write((byte)p.Id);
            w.Write((uint)p.Eliminations);
            w.Write((uint)p.Streak);
        }
        w.Write(Leader(all));
        player.Send(PitModeState, state.ToArray());
    }

    // the player with the most eliminations (the first of them), or -1 while nobody has any
    static int Leader(BattlePlayer[] all)
    {
        BattlePlayer leader = null;
        foreach (BattlePlayer p in all) if (p.Eliminations > 0 && (leader == null || p.Eliminations > leader.Eliminations)) leader = p;
        return leader == null ? -1 : leader.Id;
    }
}
