// Stand-in room server of 003_PlayerEvriVex: the lobby's answers to the room messages the game sends. Message
// types are the game's tokens as the client sends them. Matchmaking: "QueueForGame" (game mode) is answered with
// "Queuing" (players queued for the mode, players a match needs), then "MatchFound" and the join reply
// "GameModes" that sends the player to the battle server (STANDIN_BOLT_PORT); "DequeueForAllGames" takes the
// player out of every queue and is answered with "DeregistrationCompleted".
using System;
using System.Collections.Generic;

public static class Lobby
{
    const int PlayersPerMatch = 1;
    static readonly Dictionary<uint, List<RoomPlayer>> queues = new Dictionary<uint, List<RoomPlayer>>();

    public static void Handle(RoomPlayer player, RoomMessage message)
    {
        switch (message.Type)
        {
            case "QueueForGame": QueueForGame(player, message.GetUInt(0)); break;
            case "DequeueForAllGames": Dequeue(player); player.Send("DeregistrationCompleted"); break;
            default: Console.WriteLine("Lobby: no answer to " + message.Type); break;
        }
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
        lock (queues)
        {
            List<RoomPlayer> queue;
            if (!queues.TryGetValue(gameMode, out queue)) queues[gameMode] = queue = new List<RoomPlayer>();
            if (!queue.Contains(player)) queue.Add(player);
            player.Send("Queuing", queue.Count, PlayersPerMatch);
            if (queue.Count >= PlayersPerMatch)
            {
                match = queue.GetRange(0, PlayersPerMatch);
                queue.RemoveRange(0, PlayersPerMatch);
            }
        }
        if (match == null) return;
        string sessionKey = Guid.NewGuid().ToString("N");
        int battlePort = int.Parse(Environment.GetEnvironmentVariable("STANDIN_BOLT_PORT") ?? "18100");
        foreach (RoomPlayer member in match)
        {
            member.Send("MatchFound", match.Count, PlayersPerMatch, (int)gameMode);
            member.Send("GameModes", sessionKey, HttpServer.Host, battlePort, 0, false, gameMode, 0u, new byte[0], new byte[0], member.UserId, 0);
        }
    }
}
