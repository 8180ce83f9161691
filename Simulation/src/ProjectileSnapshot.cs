/*
 * Converts a projectile's two position/rotation pairs and its timing state to a byte array and
 * back. Serialize runs each position and rotation through DataCompressor and writes the compressed
 * triples with a BinaryWriter, then writes the scalar fields. Deserialize reads the same sequence
 * and decompresses it with the same compression types. The public fields are the only state the
 * two methods share.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Network form of two position/rotation pairs plus timing state. The field order must match
/// Deserialize exactly.
/// </summary>
internal sealed class ProjectileSnapshot : BinaryPayload2
{
	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Each vector or quaternion is written as three Int16 values, so the reader reads
				// them back with ReadInt16.
				DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(this.positions[0], DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(this.rotations[0], DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				// The second pair is written after the first pair's rotation, so the stream order
				// is position, rotation, position, rotation.
				v3Compressed = DataCompressor.CompressVector3(this.positions[1], DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				q3Compressed = DataCompressor.CompressQuaternion(this.rotations[1], DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				// The scalars follow the four triples in this order: Int32 sequence, Single
				// timestamp, Single duration, Boolean isActive, then the intensity byte.
				// Deserialize reads them in the same order with the matching reader methods.
				binaryWriter.Write(this.sequence);
				binaryWriter.Write(this.timestamp);
				binaryWriter.Write(this.duration);
				binaryWriter.Write(this.isActive);
				// Intensity is quantised to one byte and is meant to lie in 0..1; for example 0.5
				// is written as 127 and read back as about 0.498.
				binaryWriter.Write((byte)(this.intensity * (float)byte.MaxValue));
				// The array is copied from the stream inside both using blocks, before the writer
				// and stream are disposed.
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	/// <summary>
	/// Reads the fields in the order they were written; a shorter buffer throws
	/// EndOfStreamException.
	/// </summary>
	public override void Deserialize(byte[] bytes)
	{
		using (MemoryStream memoryStream = new MemoryStream(bytes))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				DataCompressor.V3Compressed scale = default(DataCompressor.V3Compressed);
				scale.x = binaryReader.ReadInt16();
				scale.y = binaryReader.ReadInt16();
				scale.z = binaryReader.ReadInt16();
				// The decompress step must use the same CompressionType as Serialize,
				// MachinePosition here and MachineRotation for rotations, or the values decode on
				// a different scale.
				this.positions[0] = DataCompressor.DecompressVector3(scale, DataCompressor.CompressionType.MachinePosition);
				DataCompressor.Q3Compressed q3Compressed = default(DataCompressor.Q3Compressed);
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				this.rotations[0] = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				scale = default(DataCompressor.V3Compressed);
				scale.x = binaryReader.ReadInt16();
				scale.y = binaryReader.ReadInt16();
				scale.z = binaryReader.ReadInt16();
				this.positions[1] = DataCompressor.DecompressVector3(scale, DataCompressor.CompressionType.MachinePosition);
				q3Compressed = default(DataCompressor.Q3Compressed);
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				this.rotations[1] = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				this.sequence = binaryReader.ReadInt32();
				this.timestamp = binaryReader.ReadSingle();
				this.duration = binaryReader.ReadSingle();
				this.isActive = binaryReader.ReadBoolean();
				// Dividing by 255 maps a stored 0 to 0 and a stored 255 to exactly 1.
				this.intensity = (float)binaryReader.ReadByte() / (float)byte.MaxValue;
			}
		}
	}

	public ProjectileSnapshot(byte[] serializedValue) : base(serializedValue)
	{
	}

	/// <summary>
	/// Both methods index elements 0 and 1, so an array shorter than two assigned to this field or
	/// to rotations makes them throw IndexOutOfRangeException.
	/// </summary>
	public Vector3[] positions = new Vector3[2];

	public Quaternion[] rotations = new Quaternion[2];

	public int sequence;

	public float timestamp;

	public float duration;

	public bool isActive;

	public float intensity;
}
