/*
 * Encodes a machine's lane, position and rotation as a compact binary payload and decodes it
 * again. Serialize writes the compressed position, then the compressed rotation, then the lane as
 * one byte. Deserialize reads the same fields in the same order and expands them with the matching
 * compression types. Both sides must use the same CompressionType values, or the values decode to
 * the wrong scale.
 */
using UnityEngine;

internal sealed class TransformSnapshot3 : BinaryPayload2
{
    public LayerPosition Lane;
    public Vector3 Position;
    public Quaternion Rotation;

    public TransformSnapshot3(byte[] encoded) : base(encoded)
    {
    }

    public TransformSnapshot3(LayerPosition lane, Vector3 position, Quaternion rotation)
    {
        Position = position;
        Rotation = rotation;
        Lane = lane;
    }

    public override byte[] Serialize()
    {
        byte[] results;

        using (var ms = new System.IO.MemoryStream()) {
            using (var writer = new System.IO.BinaryWriter(ms)) {
                DataCompressor.V3Compressed compressedPosition = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
                // The rotation is written as only three components, and the compressor is relied
                // on to rebuild the full quaternion when it decodes.
                DataCompressor.Q3Compressed compressedRotation = DataCompressor.CompressQuaternion(Rotation, DataCompressor.CompressionType.MachineRotation);
                // Deserialize reads each component back as an Int16, so these values must be
                // written as 16-bit integers for the field order to line up.
                writer.Write(compressedPosition.x);
                writer.Write(compressedPosition.y);
                writer.Write(compressedPosition.z);
                writer.Write(compressedRotation.x);
                writer.Write(compressedRotation.y);
                writer.Write(compressedRotation.z);
                // The lane goes last as a single byte, so only LayerPosition values from 0 to 255
                // survive the round trip.
                writer.Write((byte)Lane);
                results = ms.ToArray();
            }
        }

        return results;
    }

    public override void Deserialize(byte[] encoded)
    {
        using (var ms = new System.IO.MemoryStream(encoded)) {
            using (var reader = new System.IO.BinaryReader(ms)) {
                DataCompressor.V3Compressed compressedPosition = new DataCompressor.V3Compressed();
                DataCompressor.Q3Compressed compressedRotation = new DataCompressor.Q3Compressed();
                compressedPosition.x = reader.ReadInt16();
                compressedPosition.y = reader.ReadInt16();
                compressedPosition.z = reader.ReadInt16();
                compressedRotation.x = reader.ReadInt16();
                compressedRotation.y = reader.ReadInt16();
                compressedRotation.z = reader.ReadInt16();
                Position = DataCompressor.DecompressVector3(compressedPosition, DataCompressor.CompressionType.MachinePosition);
                Rotation = DataCompressor.DecompressQuaternion(compressedRotation, DataCompressor.CompressionType.MachineRotation);
                // The lane is read last to match the write order; a buffer shorter than the
                // written layout throws EndOfStreamException.
                Lane = (LayerPosition)reader.ReadByte();
            }
        }
    }
}
