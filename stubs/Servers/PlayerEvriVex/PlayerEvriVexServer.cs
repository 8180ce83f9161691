// Stand-in back-end of PlayerEvriVex: its API on the shared HTTP listener (POST /api/<method id>, protobuf
// bodies; the reply starts with the player token header and a status byte) and its room server. It keeps in
// memory the users, sessions, rooms, database objects and error reports it is sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class PlayerEvriVexServer
{
    public class JoinTicket
    {
        public Room Room;
        public string UserId;
        public Dictionary<string, string> JoinData;
    }

    class ApiError : Exception
    {
        public ApiError(string message) : base(message) { }
    }

    static readonly object sync = new object();
    static readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
    static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
    static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
    static readonly Dictionary<string, JoinTicket> joinTickets = new Dictionary<string, JoinTicket>();
    public static readonly List<Dictionary<string, string>> ErrorReports = new List<Dictionary<string, string>>();

    public static void Start()
    {
        HttpServer.Route("/api/", HandleApi);
        HttpServer.Start();
        RoomServer.Start();
        lock (sync)
        {
            for (int mode = 0; mode < Lobby.GameModes; mode++)
            {
                if (!rooms.ContainsKey(Lobby.RoomType + mode)) NewRoom(Lobby.RoomType + mode, Lobby.RoomType, true, new Dictionary<string, string> { { "GameModeType", mode.ToString() } });
            }
        }
    }

    public static JoinTicket TakeJoinTicket(string joinKey)
    {
        lock (sync)
        {
            JoinTicket ticket;
            if (!joinTickets.TryGetValue(joinKey, out ticket)) return null;
            joinTickets.Remove(joinKey);
            return ticket;
        }
    }

    static HttpResponse HandleApi(HttpRequest request)
    {
        int method;
        if (!int.TryParse(request.Path.Substring("/api/".Length), out method)) return HttpResponse.Text(404, "No method " + request.Path);
        string newToken = null;
        byte[] output = null;
        string error = null;
        try
        {
            ProtoFields args = new ProtoFields(request.Body.Length == 1 && request.Body[0] == 0 ? new byte[0] : request.Body);
            lock (sync)
            {
                string userId = null;
                string token = request.Header("playertoken");
                if (token != null) sessions.TryGetValue(token, out userId);
                switch (method)
                {
                    case 13: output = Authenticate(args, out newToken); break;
                    case 400: output = SimpleConnect(args, out newToken); break;
                    case 21: output = CreateRoom(args, Session(userId)); break;
                    case 24: output = JoinRoom(args, Session(userId)); break;
                    case 27: output = CreateJoinRoom(args, Session(userId)); break;
                    case 30: output = ListRooms(args, Session(userId)); break;
                    case 50: output = WriteError(args); break;
                    case 82: Session(userId); output = BigDBStore.CreateObjects(args); break;
                    case 85: Session(userId); output = BigDBStore.LoadObjects(args); break;
                    case 88: Session(userId); output = BigDBStore.SaveObjectChanges(args); break;
                    case 91: Session(userId); output = BigDBStore.DeleteObjects(args); break;
                    case 103: output = BigDBStore.LoadMyPlayerObject(Session(userId)); break;
                    default: throw new ApiError("The back-end has no method " + method);
                }
            }
        }
        catch (ApiError e)
        {
            error = e.Message;
        }
        catch (BigDBStore.DatabaseError e)
        {
            error = e.Message;
        }
        MemoryStream body = new MemoryStream();
        if (newToken != null)
        {
            byte[] tokenBytes = Encoding.UTF8.GetBytes(newToken);
            body.WriteByte(1);
            body.WriteByte((byte)(tokenBytes.Length >> 8));
            body.WriteByte((byte)tokenBytes.Length);
            body.Write(tokenBytes, 0, tokenBytes.Length);
        }
        else
        {
            body.WriteByte(0);
        }
        body.WriteByte(error == null ? (byte)1 : (byte)0);
        byte[] payload = error == null ? output : new ProtoBuilder().Int(1, 0).String(2, error).ToArray();
        body.Write(payload, 0, payload.Length);
        return new HttpResponse(200, "application/octet-stream", body.ToArray());
    }

    static string Session(string userId)
    {
        if (userId == null) throw new ApiError("Not authenticated: the player token is missing or unknown");
        return userId;
    }

    static string Login(string userId, string password, out string token)
    {
        if (string.IsNullOrEmpty(userId)) throw new ApiError("No user given");
        string known;
        if (passwords.TryGetValue(userId, out known))
        {
            if (known != password) throw new ApiError("Wrong password for " + userId);
        }
        else
        {
            passwords[userId] = password;
        }
        token = Guid.NewGuid().ToString("N");
        sessions[token] = userId;
        return userId;
    }

    /// <summary>
    /// Call 13: the user is the authentication argument "userId", checked against the argument "auth" (the
    /// first authentication registers it).
    /// </summary>
    static byte[] Authenticate(ProtoFields args, out string token)
    {
        Dictionary<string, string> auth = args.Pairs(3);
        string userId, password;
        auth.TryGetValue("userId", out userId);
        auth.TryGetValue("auth", out password);
        Login(userId, password, out token);
        return new ProtoBuilder().String(1, token).String(2, userId).ToArray();
    }

    /// <summary>
    /// Call 400: user name (or e-mail) and password; the first connect registers the user.
    /// </summary>
    static byte[] SimpleConnect(ProtoFields args, out string token)
    {
        string userId = Login(args.String(2), args.String(3), out token);
        return new ProtoBuilder().String(1, token).String(2, userId).ToArray();
    }

    static Room NewRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData)
    {
        if (string.IsNullOrEmpty(roomId)) roomId = Guid.NewGuid().ToString("N");
        if (rooms.ContainsKey(roomId)) throw new ApiError("The room " + roomId + " already exists");
        Room room = new Room(roomId, roomType, visible, roomData);
        rooms[roomId] = room;
        return room;
    }

    static string NewJoinKey(Room room, string userId, Dictionary<string, string> joinData)
    {
        string key = Guid.NewGuid().ToString("N");
        joinTickets[key] = new JoinTicket { Room = room, UserId = userId, JoinData = joinData };
        return key;
    }

    static ProtoBuilder Endpoint()
    {
        return new ProtoBuilder().String(1, HttpServer.Host).Int(2, RoomServer.Port);
    }

    static byte[] CreateRoom(ProtoFields args, string userId)
    {
        Room room = NewRoom(args.String(1), args.String(2), args.Bool(3), args.Pairs(4));
        return new ProtoBuilder().String(1, room.Id).ToArray();
    }

    static byte[] JoinRoom(ProtoFields args, string userId)
    {
        Room room;
        if (!rooms.TryGetValue(args.String(1) ?? "", out room)) throw new ApiError("Unknown room " + args.String(1));
        return new ProtoBuilder().String(1, NewJoinKey(room, userId, args.Pairs(2))).Message(2, Endpoint()).ToArray();
    }

    static byte[] CreateJoinRoom(ProtoFields args, string userId)
    {
        Room room;
        if (args.String(1) == null || !rooms.TryGetValue(args.String(1), out room)) room = NewRoom(args.String(1), args.String(2), args.Bool(3), args.Pairs(4));
        return new ProtoBuilder().String(1, room.Id).String(2, NewJoinKey(room, userId, args.Pairs(5))).Message(3, Endpoint()).ToArray();
    }

    /// <summary>
    /// Call 30: the visible rooms of the type whose room data holds every search criterion, from the offset on,
    /// at most the limit (0: no limit).
    /// </summary>
    static byte[] ListRooms(ProtoFields args, string userId)
    {
        string roomType = args.String(1);
        Dictionary<string, string> criteria = args.Pairs(2);
        int limit = args.Int(3), offset = args.Int(4);
        ProtoBuilder output = new ProtoBuilder();
        int index = 0, count = 0;
        foreach (Room room in rooms.Values)
        {
            if (room.RoomType != roomType || !room.Visible) continue;
            bool matches = true;
            foreach (KeyValuePair<string, string> criterion in criteria)
            {
                string value;
                if (!room.Data.TryGetValue(criterion.Key, out value) || value != criterion.Value) matches = false;
            }
            if (!matches || index++ < offset) continue;
            if (limit > 0 && count == limit) break;
            count++;
            output.Message(1, new ProtoBuilder().String(1, room.Id).String(2, room.RoomType).Int(3, room.OnlineUsers).Pairs(4, room.Data));
        }
        return output.ToArray();
    }

    static byte[] WriteError(ProtoFields args)
    {
        Dictionary<string, string> report = args.Pairs(5);
        report["source"] = args.String(1);
        report["error"] = args.String(2);
        report["details"] = args.String(3);
        report["stacktrace"] = args.String(4);
        ErrorReports.Add(report);
        return new byte[0];
    }
}
