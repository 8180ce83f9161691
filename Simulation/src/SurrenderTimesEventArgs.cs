using System.IO;

/// <summary>
/// Network payload of the surrender vote timings: four Int32 values (seconds), 16 bytes, handed
/// to ProgressTimer.Configure in this order.
/// </summary>
internal sealed class SurrenderTimesEventArgs : BinaryPayload2
{
    public int coo;
    public int cop;
    public int coq;
    public int cor;

    public SurrenderTimesEventArgs(byte[] data) : base(data)
    {
    }

    public SurrenderTimesEventArgs(int first, int second, int third, int fourth)
    {
        coo = first;
        cop = second;
        coq = third;
        cor = fourth;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(coo);
                writer.Write(cop);
                writer.Write(coq);
                writer.Write(cor);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            coo = reader.ReadInt32();
            cop = reader.ReadInt32();
            coq = reader.ReadInt32();
            cor = reader.ReadInt32();
        }
    }
}
