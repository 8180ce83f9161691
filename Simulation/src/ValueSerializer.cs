/*
 * Stores an int as a single byte and reads it back. Only the low 8 bits survive, so 300 returns as
 * 44 and -1 as 255. Reading empty data throws at ReadByte.
 */
using System.IO;

internal sealed class ValueSerializer : BinaryPayload2
{
	public int Value;

	public ValueSerializer(byte[] data) : base(data)
	{
	}

	public ValueSerializer(int value)
	{
		Value = value;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write((byte)Value);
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
				Value = reader.ReadByte();
			}
		}
	}
}
