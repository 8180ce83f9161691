// Stand-in room server of PlayerEvriVex on STANDIN_HOST:STANDIN_ROOM_PORT (default 18090). A client joins
// with the join key the back-end API handed out ("join" frame), gets "playerio.joinresult", then exchanges room
// messages; the lobby answers them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

public static class RoomServer
{
    static bool started;

    public static int Port
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_ROOM_PORT") ?? "18090"); }
    }

    public static void Start()
    {
        lock (typeof(RoomServer))
        {
            if (started) return;
            started = true;
            TcpAcceptor.Start("Room server", Port, Serve);
        }
    }

    static void Serve(TcpClient client)
    {
        RoomPlayer player = null;
        using (client)
        {
            try
            {
                client.NoDelay = true;
                Stream stream = client.GetStream();
                RoomMessage join = ReadFrame(stream);
                PlayerEvriVexServer.JoinTicket ticket = join != null && join.Type == "join" && join.Values.Count > 0 ? PlayerEvriVexServer.TakeJoinTicket(join.GetString(0)) : null;
                if (ticket == null)
                {
                    new RoomPlayer(null, null, null, stream).Send("playerio.joinresult", false, 0, "Unknown join key");
                    return;
                }
                for (int i = 1; i + 1 < join.Values.Count; i += 2) ticket.JoinData[join.GetString(i)] = join.GetString(i + 1);
                player = new RoomPlayer(ticket.Room, ticket.UserId, ticket.JoinData, stream);
                lock (ticket.Room.Players) ticket.Room.Players.Add(player);
                player.Send("playerio.joinresult", true);
                RoomMessage message;
                while ((message = ReadFrame(stream)) != null)
                {
                    Lobby.Handle(player, message);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                if (player != null)
                {
                    lock (player.Room.Players) player.Room.Players.Remove(player);
                    Lobby.Left(player);
                }
            }
        }
    }

    static RoomMessage ReadFrame(Stream stream)
    {
        byte[] header;
        try
        {
            header = RoomMessage.ReadExactly(stream, 4);
        }
        catch (EndOfStreamException)
        {
            return null;
        }
        int length = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
        return RoomMessage.FromBytes(RoomMessage.ReadExactly(stream, length));
    }
}
