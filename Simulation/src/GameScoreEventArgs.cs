using System.IO;

/// <summary>
/// Network payload of a score update: the player's connection id as Int32, then the score as
/// UInt32, 8 bytes.
/// </summary>
internal sealed class GameScoreEventArgs : BinaryPayload2
{
    int _connectionId;
    uint _score;

    public GameScoreEventArgs(byte[] data) : base(data)
    {
    }

    public GameScoreEventArgs(int connectionId, uint score)
    {
        _connectionId = connectionId;
        _score = score;
    }

    public int GetConnectionId()
    {
        return _connectionId;
    }

    public uint GetScore()
    {
        return _score;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_connectionId);
                writer.Write(_score);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            _connectionId = reader.ReadInt32();
            _score = reader.ReadUInt32();
        }
    }
}
