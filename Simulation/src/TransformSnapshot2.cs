/*
 * Packs three transforms plus timing data into a fixed binary layout. For slots 0, 1 and 2 in
 * turn, Serialize writes a compressed position, a compressed rotation and the flag as one signed
 * byte. It then writes frameIndex, sendTime and latency. Deserialize reads the same fields in the
 * same order, taking each compressed component as a 16-bit integer. If those components are
 * 16-bit, a snapshot is 3 × 13 + 4 + 4 + 4 = 51 bytes. Both methods must keep the same order and
 * compression types, or every field after a mismatch is misread.
 */
using System.IO;
using Simulation;
using UnityEngine;

internal sealed class TransformSnapshot2 : BinaryPayload2
{
	public TransformSnapshot2(byte[] data) : base(data)
	{
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Reads indices 0 to 2 directly, so positions, rotations and flags must each keep
				// at least three entries.
				DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(positions[0], DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				DataCompressor.Q3Compressed q3Compressed = DataCompressor.CompressQuaternion(rotations[0], DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				// The cast keeps only the low 8 bits. A flag of 200 is written as -56 and read
				// back as -56, so only values from -128 to 127 survive the round trip.
				binaryWriter.Write((sbyte)flags[0]);
				v3Compressed = DataCompressor.CompressVector3(positions[1], DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				q3Compressed = DataCompressor.CompressQuaternion(rotations[1], DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				binaryWriter.Write((sbyte)flags[1]);
				v3Compressed = DataCompressor.CompressVector3(positions[2], DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				q3Compressed = DataCompressor.CompressQuaternion(rotations[2], DataCompressor.CompressionType.MachineRotation);
				binaryWriter.Write(q3Compressed.x);
				binaryWriter.Write(q3Compressed.y);
				binaryWriter.Write(q3Compressed.z);
				binaryWriter.Write((sbyte)flags[2]);
				// The trailer is frameIndex (4 bytes), then sendTime and latency (4-byte floats).
				binaryWriter.Write(frameIndex);
				binaryWriter.Write(sendTime);
				binaryWriter.Write(latency);
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		// On data too short for the full layout, a read throws EndOfStreamException partway
		// through, after the earlier fields have already been overwritten. Extra trailing bytes
		// are ignored.
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Each block starts from a fresh default struct, so all three components are set
				// from this slot's bytes alone.
				DataCompressor.V3Compressed v3Compressed = default(DataCompressor.V3Compressed);
				v3Compressed.x = binaryReader.ReadInt16();
				v3Compressed.y = binaryReader.ReadInt16();
				v3Compressed.z = binaryReader.ReadInt16();
				positions[0] = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
				DataCompressor.Q3Compressed q3Compressed = default(DataCompressor.Q3Compressed);
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				rotations[0] = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				// The signed byte is sign-extended into the int flag, which mirrors the cast in
				// Serialize.
				flags[0] = binaryReader.ReadSByte();
				v3Compressed = default(DataCompressor.V3Compressed);
				v3Compressed.x = binaryReader.ReadInt16();
				v3Compressed.y = binaryReader.ReadInt16();
				v3Compressed.z = binaryReader.ReadInt16();
				positions[1] = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
				q3Compressed = default(DataCompressor.Q3Compressed);
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				rotations[1] = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				flags[1] = binaryReader.ReadSByte();
				v3Compressed = default(DataCompressor.V3Compressed);
				v3Compressed.x = binaryReader.ReadInt16();
				v3Compressed.y = binaryReader.ReadInt16();
				v3Compressed.z = binaryReader.ReadInt16();
				positions[2] = DataCompressor.DecompressVector3(v3Compressed, DataCompressor.CompressionType.MachinePosition);
				q3Compressed = default(DataCompressor.Q3Compressed);
				q3Compressed.x = binaryReader.ReadInt16();
				q3Compressed.y = binaryReader.ReadInt16();
				q3Compressed.z = binaryReader.ReadInt16();
				rotations[2] = DataCompressor.DecompressQuaternion(q3Compressed, DataCompressor.CompressionType.MachineRotation);
				flags[2] = binaryReader.ReadSByte();
				frameIndex = binaryReader.ReadInt32();
				sendTime = binaryReader.ReadSingle();
				latency = binaryReader.ReadSingle();
			}
		}
	}

	public Vector3[] positions = new Vector3[3];

	public Quaternion[] rotations = new Quaternion[3];

	public int frameIndex;

	public float sendTime;

	public float latency;

	public int[] flags = new int[3];
}
