using System.IO;

/// <summary>
/// Network payload of a stat award: player id as Int32, stat id as one byte, stat value and XP as
/// UInt32, 13 bytes.
/// </summary>
internal sealed class AwardXPData : BinaryPayload2
{
    int _playerId;
    InGameStatId _statId;
    uint _statValue;
    uint _xp;

    public AwardXPData(byte[] data) : base(data)
    {
    }

    public AwardXPData(int playerId, InGameStatId statId, uint statValue, uint xp)
    {
        _playerId = playerId;
        _statId = statId;
        _statValue = statValue;
        _xp = xp;
    }

    public int GetPlayerId()
    {
        return _playerId;
    }

    public InGameStatId GetStatId()
    {
        return _statId;
    }

    public uint GetStatValue()
    {
        return _statValue;
    }

    public uint GetXP()
    {
        return _xp;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_playerId);
                writer.Write((byte)_statId);
                writer.Write(_statValue);
                writer.Write(_xp);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            _playerId = reader.ReadInt32();
            _statId = (InGameStatId)reader.ReadByte();
            _statValue = reader.ReadUInt32();
            _xp = reader.ReadUInt32();
        }
    }
}
