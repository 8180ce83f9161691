/*
 * Binary payload carrying one Int32, written and read with BinaryWriter and BinaryReader as four
 * little-endian bytes.
 */
using System.IO;

internal sealed class IntMessage : BinaryPayload2
{
    public int Value;

    public IntMessage(byte[] data) : base(data)
    {
    }

    public IntMessage(int value)
    {
        Value = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Value);
                // BinaryWriter writes an int straight to the stream, so ToArray already holds all
                // four bytes here.
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // Throws EndOfStreamException when data holds fewer than four bytes; any extra
                // bytes are ignored.
                Value = reader.ReadInt32();
            }
        }
    }
}
