using System.IO;

/// <summary>
/// Payload naming one index (a connection id) as Int32, 4 bytes.
/// </summary>
internal sealed class IndexEventArgs : BinaryPayload2
{
    public int index;

    public IndexEventArgs(byte[] data) : base(data)
    {
    }

    public IndexEventArgs(int index)
    {
        this.index = index;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(index);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            index = reader.ReadInt32();
        }
    }
}
