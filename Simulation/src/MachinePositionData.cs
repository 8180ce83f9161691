/// <summary>
/// Carries a machine position as a binary payload. Serialize compresses Position with the
/// MachinePosition compression type and writes the x, y and z components in that order. Deserialize
/// reads three Int16 values in the same order and decompresses them with the same type, so the two
/// methods must change together. The byte-array constructor only forwards data to the base.
/// </summary>
sealed class MachinePositionData : BinaryPayload2
{
	public UnityEngine.Vector3 Position;
	public MachinePositionData(UnityEngine.Vector3 position)
	{
		Position = position;
	}
	public MachinePositionData(byte[] data) : base(data)
	{
	}
	public override byte[] Serialize()
	{
		using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream))
			{
				DataCompressor.V3Compressed v3Compressed = DataCompressor.CompressVector3(Position, DataCompressor.CompressionType.MachinePosition);
				binaryWriter.Write(v3Compressed.x);
				binaryWriter.Write(v3Compressed.y);
				binaryWriter.Write(v3Compressed.z);
				return memoryStream.ToArray();
			}
		}
	}
	public override void Deserialize(byte[] data)
	{
		using (System.IO.MemoryStream input = new System.IO.MemoryStream(data))
		{
			using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(input))
			{
				DataCompressor.V3Compressed compressed = default(DataCompressor.V3Compressed);
				compressed.x = binaryReader.ReadInt16();
				compressed.y = binaryReader.ReadInt16();
				compressed.z = binaryReader.ReadInt16();
				Position = DataCompressor.DecompressVector3(compressed, DataCompressor.CompressionType.MachinePosition);
			}
		}
	}
}
