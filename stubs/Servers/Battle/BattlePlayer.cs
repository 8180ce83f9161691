// Stand-in battle server: one connected player of the battle and its connection.
using System;
using System.Collections.Generic;
using System.IO;
using Bolt;

public class BattlePlayer
{
    public readonly int Id;
    public string Name;
    public bool Spawned;
    public short SpawnPoint;
    // the game mode's state (BattleModes): a team base capture, the Pit's eliminations
    public bool Capturing;
    public DateTime CaptureStarted;
    public int Sections, Eliminations, Streak, LastShooter = -1;
    // the battle's awards (BattleAwards): the cubes its shots hit, its score, and whether the game's end is awarded
    public int HitCubes, Score;
    public bool Awarded;
    // the events the battle server does not answer, as the player sent them (code, payload)
    public readonly List<KeyValuePair<uint, byte[]>> Unanswered = new List<KeyValuePair<uint, byte[]>>();
    readonly Stream stream;

    public BattlePlayer(int id, Stream stream)
    {
        Id = id;
        this.stream = stream;
    }

    // an event on the reliable channel: the payload, then the event code
    public void Send(uint code, byte[] payload)
    {
        byte[] data = new byte[payload.Length + 4];
        Buffer.BlockCopy(payload, 0, data, 0, payload.Length);
        Buffer.BlockCopy(BitConverter.GetBytes(code), 0, data, payload.Length, 4);
        Stream(BattleServer.EventChannel, data);
    }

    public void Stream(string channel, byte[] data)
    {
        try
        {
            lock (stream) BoltFraming.WriteStream(stream, channel, data);
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
    }
}
