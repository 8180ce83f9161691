using System.IO;

/// <summary>
/// The points awarded for healing or destroying cubes: one unsigned amount.
/// </summary>
internal sealed class HealCubesEventArgs : BinaryPayload2
{
    uint _amount;

    public HealCubesEventArgs(byte[] data) : base(data)
    {
    }

    public uint GetAmount()
    {
        return _amount;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(_amount);
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            _amount = reader.ReadUInt32();
        }
    }
}
