using System.IO;
/// <summary>
/// The payload is the enum's underlying int as 4 bytes, little-endian as BinaryWriter writes it.
/// </summary>
internal sealed class EnumValueSerializer : BinaryPayload2
{
    public PayloadKind Kind;

    public EnumValueSerializer(byte[] data) : base(data)
    {
    }

    public EnumValueSerializer(PayloadKind kind)
    {
        this.Kind = kind;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write((int)this.Kind);
                // ToArray is called inside the writer's scope. This relies on
                // BinaryWriter.Write(int) going straight to the stream without its own buffer.
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.Kind = (PayloadKind)binaryReader.ReadInt32();
            }
        }
    }
}
