/*
 * Packs a cube's rotation and level into a three-byte payload and reads them back in the same
 * order.
 */
using System.IO;

internal sealed class CubeInfoSerializer : BinaryPayload2
{
    public CubeInfoSerializer(byte[] array) : base(array)
    {
    }

    public CubeInfoSerializer(int rotation, int level)
    {
        this.rotation = rotation;
        this.level = level;
    }

    /// <summary>
    /// Rotation is written as one byte and level as a 16-bit short, so larger values wrap; for
    /// example, rotation 300 is stored as 44.
    /// </summary>
    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write((byte)rotation);
                binaryWriter.Write((short)level);
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the fields in the order Serialize writes them. The byte comes back unsigned (0 to 255)
    /// and the level signed (-32768 to 32767).
    /// </summary>
    public override void Deserialize(byte[] frameData)
    {
        using (MemoryStream input = new MemoryStream(frameData))
        {
            using (BinaryReader binaryReader = new BinaryReader(input))
            {
                rotation = (int)binaryReader.ReadByte();
                level = (int)binaryReader.ReadInt16();
            }
        }
    }

    public int level;

    public int rotation;
}
