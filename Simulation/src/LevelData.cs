/*
 * Holds a level number and a scale, and converts them to and from five bytes: one byte for the
 * level, then the four-byte float scale.
 */
using System;
using System.IO;

internal sealed class LevelData : BinaryPayload2
{
	public LevelData(int level, float scale)
	{
		this.scale = scale;
		this.level = level;
	}

	public LevelData(byte[] data) : base(data)
	{
	}

	public int GetLevel()
	{
		return this.level;
	}

	private void SetLevel(int value)
	{
		this.level = value;
	}

	public float GetScale()
	{
		return this.scale;
	}

	private void SetScale(float value)
	{
		this.scale = value;
	}

	public void Configure(int level, float scale, CellKind cellKind)
	{
		this.SetScale(scale);
		this.SetLevel(level);
	}

	public override byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException for levels outside 0 to 255, so only
				// those levels can be serialized.
				binaryWriter.Write(Convert.ToByte(this.GetLevel()));
				binaryWriter.Write(this.GetScale());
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
				// Reads in the same order that Serialize writes, and data shorter than five bytes
				// makes the reader throw.
				this.SetLevel(Convert.ToInt32(binaryReader.ReadByte()));
				this.SetScale(binaryReader.ReadSingle());
			}
		}
	}

	private int level;

	private float scale;
}
