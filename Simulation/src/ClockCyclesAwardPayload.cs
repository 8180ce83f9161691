using System.IO;

/// <summary>
/// The clock cycles awarded for a level, as the battle server confirms them: the level and the
/// number of cycles.
/// </summary>
internal sealed class ClockCyclesAwardPayload : BinaryPayload2
{
    private int level;
    private float clockCycles;

    public ClockCyclesAwardPayload(int level, float clockCycles)
    {
        this.level = level;
        this.clockCycles = clockCycles;
    }

    public ClockCyclesAwardPayload(byte[] bytes) : base(bytes)
    {
    }

    public int GetLevel()
    {
        return level;
    }

    public float GetClockCycles()
    {
        return clockCycles;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(level);
                writer.Write(clockCycles);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                level = reader.ReadInt32();
                clockCycles = reader.ReadSingle();
            }
        }
    }
}
