using System.IO;

/// <summary>
/// A player id and a time: written as the int, then the float.
/// </summary>
internal sealed class IntFloatPayload : BinaryPayload2
{
    public int playerId;
    public float startTime;

    public IntFloatPayload(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerId);
                writer.Write(startTime);
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            playerId = reader.ReadInt32();
            startTime = reader.ReadSingle();
        }
    }
}
