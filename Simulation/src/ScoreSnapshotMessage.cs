using System.Collections.Generic;
using System.IO;

/// <summary>
/// Wire format: one state byte, a float ratio, an int count, then a uint key and uint value for
/// each pair.
/// </summary>
sealed class ScoreSnapshotMessage : BinaryPayload2
{
    public ScoreSnapshotMessage(Dictionary<uint, uint> scores, CellKind state, float ratio)
    {
        SetState(state);
        SetScores(scores);
        SetRatio(ratio);
    }

    public ScoreSnapshotMessage(byte[] data)
        : base(data)
    {
    }

    public Dictionary<uint, uint> GetScores()
    {
        return scores;
    }

    void SetScores(Dictionary<uint, uint> value)
    {
        scores = value;
    }

    public CellKind GetState()
    {
        return state;
    }

    void SetState(CellKind value)
    {
        state = value;
    }

    public float GetRatio()
    {
        return ratio;
    }

    void SetRatio(float value)
    {
        ratio = value;
    }

    Dictionary<uint, uint> scores;
    CellKind state;
    float ratio;

    public override byte[] Serialize()
    {
        using (MemoryStream serialized = new MemoryStream())
        using (BinaryWriter write = new BinaryWriter(serialized))
        {
            // The state must fit in a byte; Convert.ToByte throws outside 0 to 255.
            write.Write(System.Convert.ToByte((int)GetState()));
            write.Write(GetRatio());

            write.Write(GetScores().Count);
            foreach (var item in GetScores())
            {
                write.Write(item.Key);
                write.Write(item.Value);
            }

            return serialized.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        // Each call builds a new dictionary. A duplicate key in the data makes Add throw.
        SetScores(new Dictionary<uint, uint>());

        using (MemoryStream reader = new MemoryStream(data))
        using (BinaryReader read = new BinaryReader(reader))
        {
            SetState((CellKind)System.Convert.ToInt32(read.ReadByte()));
            SetRatio(read.ReadSingle());

            int count = read.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                uint key = read.ReadUInt32();
                uint value = read.ReadUInt32();

                GetScores().Add(key, value);
            }
        }
    }
}
