/*
 * Carries one small integer that travels as a single byte.
 */
using System.IO;

sealed class SingleByteMessage : BinaryPayload2
{
    public SingleByteMessage(int payload)
    {
        SetPayload(payload);
    }

    public SingleByteMessage(byte[] data) : base(data)
    {
    }

    public int GetPayload()
    {
        return _payload;
    }

    void SetPayload(int payload)
    {
        _payload = payload;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Only the low byte is written, so 300 becomes 44 and -1 becomes 255. Values outside 0
            // to 255 do not survive a round trip.
            writer.Write((byte)GetPayload());
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            // The result is always 0 to 255, and empty data throws EndOfStreamException.
            SetPayload(reader.ReadByte());
        }
    }

    int _payload;
}
