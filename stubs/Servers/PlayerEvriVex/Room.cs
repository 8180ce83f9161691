// Stand-in room server of PlayerEvriVex: a room with its type, room data and the players joined to it.
using System.Collections.Generic;

public class Room
{
    public readonly string Id;
    public readonly string RoomType;
    public bool Visible;
    public readonly Dictionary<string, string> Data;
    public readonly List<RoomPlayer> Players = new List<RoomPlayer>();

    public Room(string id, string roomType, bool visible, Dictionary<string, string> data)
    {
        Id = id;
        RoomType = roomType;
        Visible = visible;
        Data = data;
    }

    public int OnlineUsers
    {
        get { lock (Players) return Players.Count; }
    }
}
