/*
 * Serializes a slot number and a progress value into five bytes, read back in the same order: the
 * slot as one byte, then the progress as a four-byte little-endian float.
 */
using System.IO;

internal sealed class ValueSnapshot : BinaryPayload2
{
    public ValueSnapshot(int value, float value1)
    {
        this.slot = value;
        this.progress = value1;
    }

    public ValueSnapshot(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // The slot is cut to its low byte, so only 0 to 255 survive the round trip; 300,
                // for example, comes back as 44.
                binaryWriter.Write((byte)this.slot);
                binaryWriter.Write(this.progress);
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.slot = (int)binaryReader.ReadByte();
                this.progress = binaryReader.ReadSingle();
            }
        }
    }

    public int slot;

    public float progress;
}
