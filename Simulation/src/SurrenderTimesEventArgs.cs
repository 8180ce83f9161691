using System.IO;

/// <summary>
/// Network payload of the surrender vote timings: four Int32 values (seconds), 16 bytes, handed
/// to ProgressTimer.Configure in this order.
/// </summary>
internal sealed class SurrenderTimesEventArgs : BinaryPayload2
{
    public int delayOne;
    public int delayTwo;
    public int delayThree;
    public int delayFour;

    public SurrenderTimesEventArgs(byte[] data) : base(data)
    {
    }

    public SurrenderTimesEventArgs(int first, int second, int third, int fourth)
    {
        delayOne = first;
        delayTwo = second;
        delayThree = third;
        delayFour = fourth;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(delayOne);
                writer.Write(delayTwo);
                writer.Write(delayThree);
                writer.Write(delayFour);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            delayOne = reader.ReadInt32();
            delayTwo = reader.ReadInt32();
            delayThree = reader.ReadInt32();
            delayFour = reader.ReadInt32();
        }
    }
}
