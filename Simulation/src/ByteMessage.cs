using System;
using System.IO;

/// <summary>
/// A one-byte message.
/// </summary>
internal sealed class ByteMessage : BinaryPayload2
{
    private int mValue;

    public ByteMessage(int value)
    {
        SetValue(value);
    }

    public ByteMessage(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Only the low 8 bits are sent, so 300 arrives as 44 and negative values wrap, for
                // example -1 becomes 255.
                writer.Write((byte)GetValue());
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
                // The value read is always 0 to 255.
                SetValue(Convert.ToInt32(reader.ReadByte()));
            }
        }
    }

    public int GetValue()
    {
        return mValue;
    }

    public void SetValue(int value)
    {
        mValue = value;
    }
}
