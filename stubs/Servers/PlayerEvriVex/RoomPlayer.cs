// Stand-in room server of PlayerEvriVex: one joined user's connection to a room.
using System;
using System.Collections.Generic;
using System.IO;

public class RoomPlayer
{
    public readonly Room Room;
    public readonly string UserId;
    public readonly Dictionary<string, string> JoinData;
    readonly Stream stream;

    public RoomPlayer(Room room, string userId, Dictionary<string, string> joinData, Stream stream)
    {
        Room = room;
        UserId = userId;
        JoinData = joinData;
        this.stream = stream;
    }

    public void Send(RoomMessage message)
    {
        byte[] body = message.ToBytes();
        byte[] frame = new byte[4 + body.Length];
        frame[0] = (byte)(body.Length >> 24);
        frame[1] = (byte)(body.Length >> 16);
        frame[2] = (byte)(body.Length >> 8);
        frame[3] = (byte)body.Length;
        Buffer.BlockCopy(body, 0, frame, 4, body.Length);
        lock (stream)
        {
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }
    }

    public void Send(string type, params object[] values)
    {
        Send(new RoomMessage(type, values));
    }
}
