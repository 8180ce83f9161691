// Stand-in room server of PlayerEvriVex: the lobby's answers to the room messages the game sends. Message
// types are the game's tokens as the client sends them. The lobby has a room for each game mode (the mode's
// number as the room data "GameModeType"), of the room type the game lists for matchmaking. Matchmaking:
// "QueueForGame" (game mode) is answered with "Queuing" (players queued for the mode, players a match needs);
// once a match's players are queued for the mode, each gets "MatchFound" and the join reply "GameModes" that sends
// it to the battle server (STANDIN_BOLT_PORT) with every member's robot (the robot in the player's selected
// garage slot of the game services) and the fusion towers' model, and the battle server is told the match's game
// mode; "DequeueForAllGames" takes the player out of
// every queue and is answered with "Queued", which the client takes as its deregistration done (its
// "DeregistrationCompleted" queues it again).
// Requests of the game's service layer are answered with a message of the same type. Redeeming a promotion code
// ("RequestParts" for codes the client checks offline, "-700082021" for the others) hands out the code's amount
// and currency once per user and adds the amount to the user's wallet (robot points for "RP", galaxy cash for "GC");
// codes come from the setting STANDIN_PROMO_CODES ("CODE=amount:currency,...").
// A robot shop purchase ("-700082914": robot id, transaction type, build) is made in RobotShop, recorded for the
// buyer and answered with the transaction type and the time the next purchase is allowed; a refused one with
// nothing. "getAutoQualityProfiles" is answered with
// the quality profiles the server holds (a count, then each level's number and multipliers): one GPU-reference
// multiplier a quality level 0-5, and one a penalty level -1 to -5.
// "claim_player_reward" is answered true the first time a user claims the player reward, false after that.
// The owned-robots list ("-700082708") is answered with the ids of the robots the user bought and of the items
// unlocked for the user's account (a count, then the ids). The robot shop's messages go to RobotShop. The
// quick-match player
// conditions ("PingRelationSource": a count, then id and count pairs) are kept for the user and answered true.
// Keeping the client's state ("IUploadCurrentStateRequest") is answered true and counted for the user. The rank
// model ("GetAgencyRankRequest") is answered with the experience the user's battles awarded, kept on its account of
// the game services (a count, then the values); the serial
// pieces burnt ("ReadSerialBurnAnswerRequest") with the user's burnt pieces (a count, then id and count pairs),
// and the repair price ("ReadRepairingPriceAnswerRequest") with an empty answer. The player level
// ("-700081327") is answered with the level that experience has reached (LevelUps); the recent save records ("-700081914") with the records
// kept for the user (a count, then each name and time in ticks). The robot rank groups ("-700083062") are the
// game services' tiers (a count, then each tier's robot ranking threshold, its value multipliers 1, its fixes 0
// and its minimum 0). The options a battle's spawn submits ("-700082840": updated, successful, local) are
// answered true.
using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;

public static class Lobby
{
    public const string RoomType = "-700116297";
    public const int GameModes = 6;
    // the players a match needs (setting STANDIN_MATCH_PLAYERS, 1 by default)
    static int PlayersPerMatch
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_MATCH_PLAYERS") ?? "1"); }
    }
    // the fusion towers' model the battle builds them from (the join reply's blob), which the team bases are built
    // from too (its page payload): one chassis cube (the cube count, then each cube's type, cell and rotation)
    static readonly byte[] fusionTowerModel = { 1, 0, 0, 0, 1, 0, 0, 0, 1, 1, 1, 0 };
    static readonly float[] qualityLevelMultipliers = { 5f, 30f, 80f, 130f, 200f, 320f };
    static readonly float[] penaltyLevelMultipliers = { 2.5f, 1.2f, 0.6f, 0.3f, 0.1f };
    static readonly Dictionary<uint, List<RoomPlayer>> queues = new Dictionary<uint, List<RoomPlayer>>();
    // each matched player's team in the last match, the group its robot is handed out under
    static readonly Dictionary<string, int> teams = new Dictionary<string, int>();
    static readonly HashSet<string> redeemed = new HashSet<string>();
    static readonly HashSet<string> rewardsClaimed = new HashSet<string>();
    static readonly Dictionary<string, List<long>> purchases = new Dictionary<string, List<long>>();
    static readonly Dictionary<string, Dictionary<uint, uint>> playerConditions = new Dictionary<string, Dictionary<uint, uint>>();
    static readonly Dictionary<string, int> statesKept = new Dictionary<string, int>();
    static readonly Dictionary<string, Dictionary<uint, uint>> burntPieces = new Dictionary<string, Dictionary<uint, uint>>();
    static readonly Dictionary<string, List<KeyValuePair<string, long>>> saveRecords = new Dictionary<string, List<KeyValuePair<string, long>>>();

    static Dictionary<string, KeyValuePair<float, string>> ReadPromoCodes()
    {
        Dictionary<string, KeyValuePair<float, string>> codes = new Dictionary<string, KeyValuePair<float, string>>(StringComparer.OrdinalIgnoreCase);
        string setting = Environment.GetEnvironmentVariable("STANDIN_PROMO_CODES") ?? "";
        foreach (string entry in setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] codeAndGrant = entry.Split('=');
            string[] grant = codeAndGrant[1].Split(':');
            codes[codeAndGrant[0].Trim()] = new KeyValuePair<float, string>(float.Parse(grant[0], System.Globalization.CultureInfo.InvariantCulture), grant.Length > 1 ? grant[1] : "");
        }
        return codes;
    }

    public static void Handle(RoomPlayer player, RoomMessage message)
    {
        switch (message.Type)
        {
            case "QueueForGame": QueueForGame(player, message.GetUInt(0)); break;
            case "DequeueForAllGames": Dequeue(player); player.Send("Queued"); break;
            case "RequestParts": RedeemOffline(player, message); break;
            case "-700082021": RedeemOnline(player, message); break;
            case "-700082914": Purchase(player, message); break;
            case "getAutoQualityProfiles": QualityProfiles(player, message); break;
            case "claim_player_reward": lock (rewardsClaimed) player.Send(message.Type, rewardsClaimed.Add(player.UserId)); break;
            case "-700082708": OwnedRobots(player, message); break;
            case "GetHighDefImagesAsMarketPlacePicture": RobotShop.Upload(player, message); break;
            case "-700081645": lock (purchases) { List<long> bought; purchases.TryGetValue(player.UserId, out bought); RobotShop.Search(player, message, bought ?? new List<long>()); } break;
            case "-700081557": RobotShop.RobotData(player, message); break;
            case "SetFeaturedRequest": RobotShop.SetFeatured(player, message, true); break;
            case "-700081505": RobotShop.SetHidden(player, message, true); break;
            case "-700082533": RobotShop.SetHidden(player, message, false); break;
            case "-700082964": RobotShop.UploadLimits(player, message); break;
            case "-700083182": RobotShop.ShowEarnings(player, message); break;
            case "KingOfTheHillScoreQ": RobotShop.CollectEarnings(player, message); break;
            case "SellRobotRequest": RobotShop.SellSlotRobot(player, message); break;
            case "-700082576": RobotShop.Rate(player, message); break;
            case "PingRelationSource": KeepConditions(player, message); break;
            case "IUploadCurrentStateRequest": lock (statesKept) { statesKept.TryGetValue(player.UserId, out int kept); statesKept[player.UserId] = kept + 1; } player.Send(message.Type, true); break;
            case "GetAgencyRankRequest": player.Send(message.Type, 1, Experience(player)); break;
            case "ReadSerialBurnAnswerRequest": BurntPieces(player, message); break;
            case "ReadRepairingPriceAnswerRequest": player.Send(message.Type); break;
            case "-700081327": player.Send(message.Type, (uint)LevelUps.LevelOf(Experience(player))); break;
            case "-700081914": SaveRecords(player, message); break;
            case "-700083062": RankGroups(player, message); break;
            case "-700082840": player.Send(message.Type, true); break;
            default: Console.WriteLine("Lobby: no answer to " + message.Type); break;
        }
    }

    // the experience the user's battles awarded
    static uint Experience(RoomPlayer player)
    {
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        lock (account) return account.Experience;
    }

    public static void Left(RoomPlayer player)
    {
        Dequeue(player);
    }

    static void Dequeue(RoomPlayer player)
    {
        lock (queues)
        {
            foreach (List<RoomPlayer> queue in queues.Values) queue.Remove(player);
        }
    }

    static void QueueForGame(RoomPlayer player, uint gameMode)
    {
        List<RoomPlayer> match = null;
        int playersPerMatch = PlayersPerMatch;
        lock (queues)
        {
            List<RoomPlayer> queue;
            if (!queues.TryGetValue(gameMode, out queue)) queues[gameMode] = queue = new List<RoomPlayer>();
            if (!queue.Contains(player)) queue.Add(player);
            player.Send("Queuing", queue.Count, playersPerMatch);
            if (queue.Count >= playersPerMatch)
            {
                match = queue.GetRange(0, playersPerMatch);
                queue.RemoveRange(0, playersPerMatch);
            }
        }
        if (match == null) return;
        BattleModes.NewMatch(gameMode);
        string sessionKey = BattleServer.SceneName;
        int battlePort = int.Parse(Environment.GetEnvironmentVariable("STANDIN_BOLT_PORT") ?? "18100");
        List<object> robots = new List<object>();
        for (int i = 0; i < match.Count; i++) robots.Add(Robot(match[i].UserId, i, Team(i, gameMode)));
        lock (teams) for (int i = 0; i < match.Count; i++) teams[match[i].UserId] = Team(i, gameMode);
        foreach (RoomPlayer member in match)
        {
            member.Send("MatchFound", match.Count, playersPerMatch, (int)gameMode);
            List<object> join = new List<object> { sessionKey, HttpServer.Host, battlePort, robots.Count };
            join.AddRange(robots);
            join.AddRange(new object[] { false, gameMode, 0u, fusionTowerModel, fusionTowerModel, member.UserId, 0 });
            member.Send("GameModes", join.ToArray());
        }
    }

    // the cubes of a fusion tower, as the battle counts them
    public static int TowerCubes()
    {
        return BitConverter.ToInt32(fusionTowerModel, 0);
    }

    /// <summary>
    /// The team the player's robot was handed out under in its last match, -1 if it was in none.
    /// </summary>
    public static int Team(string userId)
    {
        int team;
        lock (teams) return userId != null && teams.TryGetValue(userId, out team) ? team : -1;
    }

    // a match member's team by its place in the match: the teams alternate; in the Pit each player is its own
    static int Team(int place, uint gameMode)
    {
        return gameMode == BattleModes.Pit ? place : place % 2;
    }

    /// <summary>
    /// A match member's robot as the join reply hands it out: the robot in the player's selected garage slot
    /// of the game services, under the player's name, with the player's team as its id (the group the game
    /// registers the robot in) and its place in the match.
    /// </summary>
    static byte[] Robot(string userId, int place, int team)
    {
        PlayerAccount account = GameServicesServer.State.AccountOf(userId);
        GarageSlot slot;
        lock (account.Slots)
        {
            if (!account.Slots.TryGetValue(account.SelectedSlot, out slot)) slot = new GarageSlot(account.SelectedSlot);
        }
        MemoryStream data = new MemoryStream();
        BinaryWriter w = new BinaryWriter(data);
        w.Write(userId);
        w.Write(userId);
        w.Write(team);
        w.Write((uint)slot.Tier);
        w.Write((uint)place);
        w.Write(0);
        w.Write(slot.RobotData.Length);
        w.Write(slot.RobotData);
        w.Write(-1);
        w.Write(slot.WeaponOrder.Length);
        foreach (int weapon in slot.WeaponOrder) w.Write(weapon);
        w.Write(slot.MovementCategories.Length);
        foreach (int category in slot.MovementCategories) w.Write(category);
        return data.ToArray();
    }

    /// <summary>
    /// Takes the code for the user and adds its amount to the user's account of the game services, in robot points
    /// (currency "RP") or galaxy cash ("GC"); the refusal's text when the code is unknown or already used, else null.
    /// </summary>
    static string Redeem(RoomPlayer player, string code, out KeyValuePair<float, string> grant)
    {
        lock (redeemed)
        {
            if (!ReadPromoCodes().TryGetValue(code ?? "", out grant)) return "Unknown code";
            if (!redeemed.Add(player.UserId + "\n" + code.ToUpperInvariant())) return "The code was already redeemed";
        }
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        lock (account.Cubes)
        {
            if (grant.Value == "RP") account.SoftCurrency += (uint)grant.Key;
            else if (grant.Value == "GC") account.HardCurrency += (uint)grant.Key;
        }
        return null;
    }

    static void RedeemOffline(RoomPlayer player, RoomMessage message)
    {
        KeyValuePair<float, string> grant;
        if (Redeem(player, message.GetString(0), out grant) == null) player.Send(message.Type, grant.Key, grant.Value);
        else player.Send(message.Type, 0f, "");
    }

    static void RedeemOnline(RoomPlayer player, RoomMessage message)
    {
        KeyValuePair<float, string> grant;
        string refusal = Redeem(player, message.GetString(0), out grant);
        player.Send(message.Type, refusal == null, refusal ?? grant.Value);
    }

    static void Purchase(RoomPlayer player, RoomMessage message)
    {
        long robotId = (long)message.Values[0];
        int transactionType = message.GetInt(1);
        if (!RobotShop.Buy(player, robotId, transactionType))
        {
            player.Send(message.Type);
            return;
        }
        lock (purchases)
        {
            List<long> bought;
            if (!purchases.TryGetValue(player.UserId, out bought)) purchases[player.UserId] = bought = new List<long>();
            bought.Add(robotId);
        }
        player.Send(message.Type, transactionType, DateTime.UtcNow.Ticks);
    }

    static void OwnedRobots(RoomPlayer player, RoomMessage message)
    {
        List<object> answer = new List<object>();
        lock (purchases)
        {
            List<long> bought;
            if (purchases.TryGetValue(player.UserId, out bought)) foreach (long robotId in bought) answer.Add((uint)robotId);
        }
        PlayerAccount account = GameServicesServer.State.AccountOf(player.UserId);
        lock (account.Unlocked) foreach (uint id in account.Unlocked) answer.Add(id);
        answer.Insert(0, answer.Count);
        player.Send(message.Type, answer.ToArray());
    }

    static void KeepConditions(RoomPlayer player, RoomMessage message)
    {
        Dictionary<uint, uint> conditions = new Dictionary<uint, uint>();
        int count = message.GetInt(0);
        for (int i = 0; i < count; i++) conditions[message.GetUInt(1 + 2 * i)] = message.GetUInt(2 + 2 * i);
        lock (playerConditions) playerConditions[player.UserId] = conditions;
        player.Send(message.Type, true);
    }

    static void RankGroups(RoomPlayer player, RoomMessage message)
    {
        List<object> answer = new List<object>();
        Dictionary<string, Hashtable> tiers = GameServicesServer.State.Table(7);
        for (int i = 0; i < tiers.Count; i++)
        {
            answer.Add((uint)Convert.ToSingle(tiers[i.ToString()]["-700085550"]));
            answer.AddRange(new object[] { 1.0, 1.0, 1.0, 0.0, 0.0, 0u });
        }
        answer.Insert(0, tiers.Count);
        player.Send(message.Type, answer.ToArray());
    }

    static void BurntPieces(RoomPlayer player, RoomMessage message)
    {
        List<object> answer = new List<object>();
        lock (burntPieces)
        {
            Dictionary<uint, uint> pieces;
            if (burntPieces.TryGetValue(player.UserId, out pieces))
            {
                foreach (KeyValuePair<uint, uint> piece in pieces) { answer.Add(piece.Key); answer.Add(piece.Value); }
            }
        }
        answer.Insert(0, answer.Count / 2);
        player.Send(message.Type, answer.ToArray());
    }

    static void SaveRecords(RoomPlayer player, RoomMessage message)
    {
        List<object> answer = new List<object>();
        lock (saveRecords)
        {
            List<KeyValuePair<string, long>> records;
            if (saveRecords.TryGetValue(player.UserId, out records))
            {
                foreach (KeyValuePair<string, long> record in records) { answer.Add(record.Key); answer.Add(record.Value); }
            }
        }
        answer.Insert(0, answer.Count / 2);
        player.Send(message.Type, answer.ToArray());
    }

    static void QualityProfiles(RoomPlayer player, RoomMessage message)
    {
        List<object> values = new List<object> { qualityLevelMultipliers.Length + penaltyLevelMultipliers.Length };
        for (int level = 0; level < qualityLevelMultipliers.Length; level++) values.AddRange(new object[] { level, 1, qualityLevelMultipliers[level] });
        for (int i = 0; i < penaltyLevelMultipliers.Length; i++) values.AddRange(new object[] { -1 - i, 1, penaltyLevelMultipliers[i] });
        player.Send(message.Type, values.ToArray());
    }
}
