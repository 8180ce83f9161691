/*
 * Wraps one integer as a one-byte binary payload. Serialize writes it as a single byte, and
 * Deserialize reads the first byte back into the same field, so the value round-trips only within
 * 0 to 255.
 */
using System;
using System.IO;

internal sealed class ByteValueMessage : BinaryPayload2
{
	private int _value;

	public ByteValueMessage(int pType)
	{
		SetValue(pType);
	}

	public ByteValueMessage(byte[] bytes)
		: base(bytes)
	{
	}

	public int GetValue()
	{
		return _value;
	}

	private void SetValue(int value)
	{
		_value = value;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				// Convert.ToByte throws OverflowException for values below 0 or above 255.
				binaryWriter.Write(Convert.ToByte(GetValue()));
				return memoryStream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] bytes)
	{
		using (MemoryStream memoryStream = new MemoryStream(bytes))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				SetValue(Convert.ToInt32(binaryReader.ReadByte()));
			}
		}
	}
}
