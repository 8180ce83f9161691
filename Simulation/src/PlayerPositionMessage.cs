/*
 * Binary payload carrying a slot index and a Byte3 grid position, written and read in the same
 * order: slot, x, y, z.
 */
using System.IO;

internal sealed class PlayerPositionMessage : BinaryPayload2
{
    public int slotIndex;
    public Byte3 position;

    public PlayerPositionMessage(byte[] data) : base(data)
    {
    }

    public PlayerPositionMessage()
    {
    }

    public void SetValues(int slot, Byte3 gridPosition)
    {
        slotIndex = slot;
        position = gridPosition;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The slot is truncated to one byte, so slots above 255 wrap: 300 is written as
                // 44.
                writer.Write((byte)slotIndex);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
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
                // Each coordinate is read back as a single byte, matching the write order.
                slotIndex = reader.ReadByte();
                position.x = reader.ReadByte();
                position.y = reader.ReadByte();
                position.z = reader.ReadByte();
            }
        }
    }
}
