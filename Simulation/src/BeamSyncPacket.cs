/*
 * Packs one beam effect's slot, effect type, prefab name, owner id, position, rotation and target
 * position into a byte array, and reads the same layout back into the fields. Serialize writes one
 * byte each for slot and effect type, a 4-byte name length, the ASCII name bytes, a 4-byte owner
 * id, then six 2-byte compressed values for position and rotation and three for the target.
 * Deserialize reads those values in that same order with a BinaryReader, so any change to one
 * method's layout must be mirrored in the other.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

internal sealed class BeamSyncPacket : BinaryPayload2
{
    public int slotIndex;
    public int effectType;
    public Vector3 position;
    public Quaternion rotation;
    public string prefabName;
    public int ownerId;
    public Vector3 targetPosition;

    public BeamSyncPacket(byte[] data) : base(data)
    {
    }

    /// <summary>
    /// Builds a packet for sending; Serialize later reads these fields, and prefabName must be
    /// non-null because its Length is read there.
    /// </summary>
    public BeamSyncPacket(int slotIndex, int effectType, Vector3 position, Quaternion rotation, string prefabName, int ownerId, Vector3 targetPosition)
    {
        this.slotIndex = slotIndex;
        this.effectType = effectType;
        this.prefabName = prefabName;
        this.ownerId = ownerId;
        this.position = position;
        this.rotation = rotation;
        this.targetPosition = targetPosition;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Only the low 8 bits of slot and effect type are written, so only values 0 to 255
            // round-trip; 300 would arrive as 44.
            stream.WriteByte((byte)slotIndex);
            stream.WriteByte((byte)effectType);

            ASCIIEncoding encoding = new ASCIIEncoding();
            // The written length is the character count, which matches the byte count because
            // ASCIIEncoding emits exactly one byte per character, replacing non-ASCII characters
            // with '?'.
            stream.Write(BitConverter.GetBytes(prefabName.Length), 0, 4);
            stream.Write(encoding.GetBytes(prefabName), 0, prefabName.Length);
            stream.Write(BitConverter.GetBytes(ownerId), 0, 4);

            // Position and rotation become 16-bit components. The rotation is stored as only x, y
            // and z, and the same compression types must be passed when decompressing.
            DataCompressor.V3Compressed compressedPosition = DataCompressor.CompressVector3(position, DataCompressor.CompressionType.MachinePosition);
            DataCompressor.Q3Compressed compressedRotation = DataCompressor.CompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
            // Each compressed component takes two bytes, so a packet is 28 bytes plus the name
            // length; the name "Beam" gives 1+1+4+4+4+12+6 = 32 bytes.
            stream.Write(BitConverter.GetBytes(compressedPosition.x), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedPosition.y), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedPosition.z), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedRotation.x), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedRotation.y), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedRotation.z), 0, 2);

            DataCompressor.V3Compressed compressedTarget = DataCompressor.CompressVector3(targetPosition, DataCompressor.CompressionType.MachinePosition);
            stream.Write(BitConverter.GetBytes(compressedTarget.x), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedTarget.y), 0, 2);
            stream.Write(BitConverter.GetBytes(compressedTarget.z), 0, 2);

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            slotIndex = reader.ReadByte();
            effectType = reader.ReadByte();

            int nameLength = reader.ReadInt32();
            // Rejects a negative length or one longer than the bytes left before allocating, so a
            // corrupt or truncated length fails with EndOfStreamException instead of yielding a
            // short name and misaligned reads after it.
            if (nameLength < 0 || nameLength > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }
            ASCIIEncoding encoding = new ASCIIEncoding();
            prefabName = encoding.GetString(reader.ReadBytes(nameLength));
            ownerId = reader.ReadInt32();

            DataCompressor.V3Compressed compressedPosition = new DataCompressor.V3Compressed();
            DataCompressor.Q3Compressed compressedRotation = new DataCompressor.Q3Compressed();
            compressedPosition.x = reader.ReadInt16();
            compressedPosition.y = reader.ReadInt16();
            compressedPosition.z = reader.ReadInt16();
            compressedRotation.x = reader.ReadInt16();
            compressedRotation.y = reader.ReadInt16();
            compressedRotation.z = reader.ReadInt16();
            position = DataCompressor.DecompressVector3(compressedPosition, DataCompressor.CompressionType.MachinePosition);
            rotation = DataCompressor.DecompressQuaternion(compressedRotation, DataCompressor.CompressionType.MachineRotation);

            DataCompressor.V3Compressed compressedTarget = new DataCompressor.V3Compressed();
            compressedTarget.x = reader.ReadInt16();
            compressedTarget.y = reader.ReadInt16();
            compressedTarget.z = reader.ReadInt16();
            targetPosition = DataCompressor.DecompressVector3(compressedTarget, DataCompressor.CompressionType.MachinePosition);
        }
    }
}
