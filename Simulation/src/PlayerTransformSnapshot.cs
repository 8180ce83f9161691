/*
 * Packs a machine's position, velocity, state and color into a compact byte array and unpacks them
 * again. Both vectors use the same compression type. The reader takes six 16-bit values followed
 * by four single bytes, 16 bytes in all, so Serialize must write the fields in exactly this order
 * and width.
 */
using System.IO;
using UnityEngine;

internal sealed class PlayerTransformSnapshot : BinaryPayload2
{
    public Vector3 position;
    public Vector3 velocity;
    public int state;
    public Byte3 color;

    public PlayerTransformSnapshot()
    {
    }

    public PlayerTransformSnapshot(byte[] value) : base(value)
    {
    }

    /// <summary>
    /// Overwrites all four fields at once. Nothing is encoded until Serialize is called.
    /// </summary>
    public void Set(Vector3 newPosition, Vector3 newVelocity, int newState, Byte3 newColor)
    {
        this.position = newPosition;
        this.velocity = newVelocity;
        this.state = newState;
        this.color = newColor;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream output = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(output))
            {
                writer.Write(DataCompressor.CompressFloat(this.position.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.position.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.position.z, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.velocity.x, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.velocity.y, DataCompressor.CompressionType.MachinePosition));
                writer.Write(DataCompressor.CompressFloat(this.velocity.z, DataCompressor.CompressionType.MachinePosition));
                // The cast keeps only the low 8 bits, so a state of 257 is sent as 1, and states
                // always come back in the range 0 to 255.
                writer.Write((byte)this.state);
                writer.Write(this.color.x);
                writer.Write(this.color.y);
                writer.Write(this.color.z);
                return output.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        using (MemoryStream input = new MemoryStream(bytes))
        {
            using (BinaryReader reader = new BinaryReader(input))
            {
                // Each component is read back as a 16-bit value and expanded with the same
                // compression type used when writing. The read order mirrors Serialize, so reading
                // one field out of order would shift every later field.
                this.position.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.position.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.position.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.velocity.x = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.velocity.y = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.velocity.z = DataCompressor.DecompressFloat(reader.ReadInt16(), DataCompressor.CompressionType.MachinePosition);
                this.state = reader.ReadByte();
                this.color.x = reader.ReadByte();
                this.color.y = reader.ReadByte();
                this.color.z = reader.ReadByte();
            }
        }
    }
}
