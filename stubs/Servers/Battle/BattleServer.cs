// Stand-in battle server for multiplayer battles on STANDIN_HOST:STANDIN_BOLT_PORT (default 18100), over the
// Bolt stand-in's framing (BoltFraming). Plain: it keeps one battle, which every player who connects joins, and
// has no game logic beyond what lets the client's code run. Events go on the reliable channel as the client's
// payload bytes followed by the 4-byte event code (the game's NetworkEvent numbers); the robot motion channel is
// relayed to the other players with the sender's player id before it.
// The battle: a connecting player gets the room-connected event with its player id; the game id it validates
// (header, user name, claims) is answered with the validated event; the fusion towers' request with the battle's
// three towers; a spawn request (spawn or the Pit's) is answered with a free spawn point (compressed position and
// rotation, then the player id as stage) and the game time (the game is on from the spawn), and the player's robot
// is registered with the others by its user name and the lobby's team of its robot (and theirs with it); a respawn
// request with the player's respawn point, to everyone. A player's input change is confirmed to everyone (the
// player id and the game time); weapon effects and the module events are relayed to the others (the broadcast
// requests under the event the others receive), and an ally's healing is answered to everyone, the healer too. A
// shot at a player or a base is applied as the shot's own data says: the hit cubes go to every player as destroyed
// cubes (of the player or of the base), and the shot's hit cubes score its shooter (BattleAwards). A destroyed machine (but in the Pit)
// or a team's surrender (BattleSurrender's vote) ends the game: the player's team loses, the others win; everyone gets the scores
// (BattleAwards), the end of the game, then the flush of the battle's awards (which lets the client leave); a winner's selected garage
// slot has its win of the day kept by the game services. Leaving unregisters the player
// with the others. An event it does not answer is kept with the player who sent it. The game mode's own events (team bases, the core, the Pit's scores) are BattleModes'.
// The fusion towers and the shots at them are BattleTowers'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Bolt;

public static class BattleServer
{
    // The map the lobby sends players to: the host's scene table names the multiplayer battle for it.
    public const string SceneName = "MultiplayerBattle";
    public const string MotionChannel = "RobotStream";
    public const string EventChannel = "ReliableRaceEventStream";

    public const uint OnConnectedToRoom = 13, RequestSpawnPoint = 19, RequestRespawnPoint = 20, FreeSpawnPoint = 21,
        RequestFusionTowerModel = 23, FusionTower = 25,
        FreeRespawnPoint = 26, RegisterNewMachine = 27, MachineDestroyed = 29, OnPlayerInputChanged = 31, OnServerReceivedInputChange = 32,
        ClientUnregistered = 33, FireWeaponAtPlayer = 35, FireWeaponAtBase = 36, FireWeaponAtTower = 37, FireWeaponEffect = 38, DestroyCube = 40,
        DestroyBaseCube = 41, CurrentGameTime = 44, EndGame = 45, GameWon = 46, GameLost = 47, BonusesFlushDone = 83,
        SurrenderRequest = 112, HealSelf = 113, HealSelfResponse = 114, RequestPitSpawnPoint = 124, ValidateGameGuid = 127,
        GameGuidValidated = 128,
        SendPlayerBuffs = 131, LockOnNotification = 132, ShieldSpawned = 134, BroadcastOpenShield = 136,
        BroadcastInvisible = 138, BroadcastVisible = 140, BroadcastActivateTeleportEffect = 142,
        BroadcastActivateReadyEffect = 144, WeaponSelect = 146, HealAlly = 149, HealAllyResponse = 150;

    // requests the others receive under the next event code (LockOnNotification -> ...Broadcast, ShieldSpawned ->
    // SpawnShield, BroadcastOpenShield -> OpenShield, ...)
    static readonly uint[] relayedToNext =
    {
        LockOnNotification, ShieldSpawned, BroadcastOpenShield, BroadcastInvisible, BroadcastVisible,
        BroadcastActivateTeleportEffect, BroadcastActivateReadyEffect, WeaponSelect
    };

    static bool started;
    static readonly List<BattlePlayer> players = new List<BattlePlayer>();
    static int nextId;
    // when the battle's first player connected: the game time runs from then
    static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();

    public static int Port
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_BOLT_PORT") ?? "18100"); }
    }

    public static void Start()
    {
        lock (typeof(BattleServer))
        {
            if (started) return;
            started = true;
            TcpAcceptor.Start("Battle server", Port, Serve);
        }
    }

    static void Serve(TcpClient client)
    {
        BattlePlayer player = null;
        using (client)
        {
            try
            {
                client.NoDelay = true;
                Stream stream = client.GetStream();
                string endpoint;
                if (!BoltFraming.ReadHandshake(stream, out endpoint)) return;
                lock (players)
                {
                    player = new BattlePlayer(nextId++, stream);
                    players.Add(player);
                    if (!clock.IsRunning) clock.Start();
                }
                player.Send(OnConnectedToRoom, new[] { (byte)player.Id });
                string channel;
                byte[] data;
                while (BoltFraming.ReadStream(stream, out channel, out data))
                {
                    if (channel == MotionChannel) ToOthers(player, channel, Prefixed((byte)player.Id, data));
                    else if (channel == EventChannel && data.Length >= 4) Handle(player, BitConverter.ToUInt32(data, data.Length - 4), Payload(data));
                    if (channel == MotionChannel) BattleModes.Moved(player, data);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
        if (player != null) Left(player);
    }

    // a robot's motion as the others get it: the sender's player id, then the motion
    static byte[] Prefixed(byte id, byte[] data)
    {
        byte[] prefixed = new byte[data.Length + 1];
        prefixed[0] = id;
        Buffer.BlockCopy(data, 0, prefixed, 1, data.Length);
        return prefixed;
    }

    static byte[] Payload(byte[] data)
    {
        byte[] payload = new byte[data.Length - 4];
        Buffer.BlockCopy(data, 0, payload, 0, payload.Length);
        return payload;
    }

    static void Handle(BattlePlayer player, uint code, byte[] payload)
    {
        switch (code)
        {
            case ValidateGameGuid:
                BinaryReader reader = new BinaryReader(new MemoryStream(payload));
                reader.ReadString();
                player.Name = reader.ReadString();
                player.Send(GameGuidValidated, new[] { (byte)player.Id });
                BattleModes.Validated(player);
                break;
            case RequestFusionTowerModel:
                player.Send(FusionTower, BattleTowers.Model());
                break;
            case RequestSpawnPoint:
                Spawn(player);
                BattleModes.Spawned(player);
                break;
            case BattleModes.EnterShieldWithCore:
                BattleModes.CoreDelivered(player);
                break;
            case RequestPitSpawnPoint:
                Spawn(player);
                BattleModes.PitSpawn(player);
                break;
            case RequestRespawnPoint:
                ToAll(FreeRespawnPoint, SpawnPoint(player));
                break;
            case FireWeaponAtPlayer:
                BattleModes.Shot(payload);
                ToAll(DestroyCube, HitCubes(payload));
                BattleAwards.Shot(player, payload);
                break;
            case FireWeaponAtBase:
                ToAll(DestroyBaseCube, HitCubes(payload));
                break;
            case FireWeaponAtTower:
                BattleTowers.Shot(player, payload, HitCubes(payload));
                break;
            case OnPlayerInputChanged:
                // everyone hears that the server took the player's input change: its id and the game time
                MemoryStream input = new MemoryStream();
                BinaryWriter w = new BinaryWriter(input);
                w.Write(player.Id);
                w.Write((float)clock.Elapsed.TotalSeconds);
                ToAll(OnServerReceivedInputChange, input.ToArray());
                break;
            case FireWeaponEffect:
            case SendPlayerBuffs:
                ToOthers(player, code, payload);
                break;
            case HealSelf:
                player.Send(HealSelfResponse, payload);
                break;
            case HealAlly:
                ToAll(HealAllyResponse, payload);
                break;
            case MachineDestroyed:
                if (!BattleModes.Destroyed(player)) End(BattleModes.Team(player));
                break;
            case SurrenderRequest:
                BattleSurrender.Requested(player);
                break;
            case BattleSurrender.SurrenderVoteCast:
                BattleSurrender.Cast(player, payload);
                break;
            default:
                if (Array.IndexOf(relayedToNext, code) >= 0) ToOthers(player, code + 1, payload);
                else
                {
                    lock (player.Unanswered) player.Unanswered.Add(new KeyValuePair<uint, byte[]>(code, payload));
                    Console.WriteLine("Battle: no answer to event " + code);
                }
                break;
        }
    }

    // The spawn points are spread along x by the player's place in the battle, clear of the origin; the robot is registered with the others by name, and the
    // robots already in the battle with the player.
    static void Spawn(BattlePlayer player)
    {
        player.Send(FreeSpawnPoint, SpawnPoint(player));
        // the game is on from the player's spawn: the game time so far
        player.Send(CurrentGameTime, BitConverter.GetBytes((float)clock.Elapsed.TotalSeconds));
        BattlePlayer[] others;
        lock (players)
        {
            player.Spawned = true;
            others = players.FindAll(p => p != player && p.Spawned).ToArray();
        }
        foreach (BattlePlayer other in others)
        {
            other.Send(RegisterNewMachine, Machine(player));
            player.Send(RegisterNewMachine, Machine(other));
        }
    }

    // the player's spawn point (compressed position and rotation, then the player id)
    static byte[] SpawnPoint(BattlePlayer player)
    {
        short x;
        lock (players) x = (short)((players.IndexOf(player) + 1) * 160);
        MemoryStream spawn = new MemoryStream();
        BinaryWriter w = new BinaryWriter(spawn);
        w.Write(x); w.Write((short)0); w.Write((short)0);
        w.Write((short)0); w.Write((short)0); w.Write((short)0);
        w.Write((byte)player.Id);
        player.SpawnPoint = x;
        return spawn.ToArray();
    }

    // slot (the player id) and owner (the team the lobby handed the player's robot out under), the robot's name, level,
    // position, rotation and target (as the client's beam packet reads them)
    static byte[] Machine(BattlePlayer player)
    {
        MemoryStream packet = new MemoryStream();
        BinaryWriter w = new BinaryWriter(packet);
        w.Write((byte)player.Id);
        w.Write((byte)Lobby.Team(player.Name));
        string name = player.Name ?? "";
        w.Write(name.Length);
        w.Write(System.Text.Encoding.ASCII.GetBytes(name));
        w.Write(0);
        w.Write(player.SpawnPoint); w.Write((short)0); w.Write((short)0);
        w.Write((short)0); w.Write((short)0); w.Write((short)0);
        w.Write((short)0); w.Write((short)0); w.Write((short)0);
        return packet.ToArray();
    }

    // A shot's data (origin, hit point, local hit point and normal as floats, shooter, weapon category and size,
    // time, then the hit cubes: id, grid position, level, active) as destroyed cubes: shooter, weapon, compressed
    // hit point and normal, the cubes grouped by id, then the time.
    static byte[] HitCubes(byte[] shot)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(shot));
        float[] vectors = new float[12];
        for (int i = 0; i < vectors.Length; i++) vectors[i] = r.ReadSingle();
        int shooter = r.ReadInt32();
        int category = r.ReadInt32();
        int size = r.ReadInt32();
        float time = r.ReadSingle();
        int count = r.ReadInt32();
        List<int> ids = new List<int>();
        List<byte[]> cubes = new List<byte[]>();
        for (int i = 0; i < count; i++)
        {
            ids.Add(r.ReadInt32());
            cubes.Add(r.ReadBytes(3 + 4 + 1));
        }
        MemoryStream destroyed = new MemoryStream();
        BinaryWriter w = new BinaryWriter(destroyed);
        w.Write((byte)shooter);
        w.Write(category);
        w.Write(size);
        for (int i = 3; i < 6; i++) w.Write(Compress(vectors[i], 2048f));
        for (int i = 9; i < 12; i++) w.Write(Compress(vectors[i], 1f));
        List<int> groups = new List<int>();
        for (int i = 0; i < count; i++) if (i == 0 || (byte)ids[i] != (byte)ids[i - 1]) groups.Add(i);
        groups.Add(count);
        w.Write((byte)(groups.Count - 1));
        for (int g = 0; g + 1 < groups.Count; g++)
        {
            w.Write((byte)ids[groups[g]]);
            w.Write((ushort)(groups[g + 1] - groups[g]));
            for (int i = groups[g]; i < groups[g + 1]; i++) w.Write(cubes[i]);
        }
        w.Write(time);
        return destroyed.ToArray();
    }

    static short Compress(float value, float range)
    {
        return (short)Math.Round(Math.Clamp(value / range, -1f, 1f) * short.MaxValue);
    }

    // the game's end, lost for the players of the losing team and won for the others
    internal static void End(int losingTeam)
    {
        BattlePlayer[] all;
        lock (players) all = players.ToArray();
        BattleAwards.GameEnded(all, losingTeam);
        foreach (BattlePlayer p in all)
        {
            bool lost = BattleModes.Team(p) == losingTeam;
            if (!lost && p.Name != null && GameServicesServer.State.HasAccount(p.Name))
            {
                PlayerAccount account = GameServicesServer.State.AccountOf(p.Name);
                lock (account.Slots) if (account.Slots.ContainsKey(account.SelectedSlot)) account.Slots[account.SelectedSlot].LastWin = DateTime.UtcNow;
            }
            p.Send(lost ? GameLost : GameWon, new[] { (byte)losingTeam });
            p.Send(EndGame, new[] { (byte)losingTeam });
            p.Send(BonusesFlushDone, new[] { (byte)losingTeam });
        }
    }

    // the game time: from the battle's first player's connection
    internal static float GameTime
    {
        get { return (float)clock.Elapsed.TotalSeconds; }
    }

    static void Left(BattlePlayer player)
    {
        lock (players) players.Remove(player);
        ToOthers(player, ClientUnregistered, BitConverter.GetBytes(player.Id));
    }

    internal static void ToAll(uint code, byte[] payload)
    {
        BattlePlayer[] all;
        lock (players) all = players.ToArray();
        foreach (BattlePlayer p in all) p.Send(code, payload);
    }

    public static BattlePlayer[] Players()
    {
        lock (players) return players.ToArray();
    }

    static void ToOthers(BattlePlayer from, uint code, byte[] payload)
    {
        BattlePlayer[] all;
        lock (players) all = players.ToArray();
        foreach (BattlePlayer p in all) if (p != from) p.Send(code, payload);
    }

    static void ToOthers(BattlePlayer from, string channel, byte[] data)
    {
        BattlePlayer[] all;
        lock (players) all = players.ToArray();
        foreach (BattlePlayer p in all) if (p != from) p.Stream(channel, data);
    }
}
