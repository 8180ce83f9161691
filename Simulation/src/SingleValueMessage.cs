/*
 * Wraps one unsigned value for the network and stores it in a single byte. Serialize uses
 * Convert.ToByte, which throws OverflowException for values above 255, and Deserialize widens that
 * byte back to uint.
 */
using System.IO;
using UnityEngine;

internal sealed class SingleValueMessage : BinaryPayload2
{
	private uint _value;

	public SingleValueMessage(uint healthValue)
	{
		SetValue (healthValue);
	}

	public SingleValueMessage(byte[] bytes) : base(bytes) { }

	public uint GetValue()
	{
		return _value;
	}

	private void SetValue(uint value)
	{
		_value = value;
	}

	public override byte[] Serialize()
	{
		using (var m = new MemoryStream())
		{
			using (var writer = new BinaryWriter(m))
			{
				writer.Write(System.Convert.ToByte(GetValue()));
				return m.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] bytes)
	{
		using (var m = new MemoryStream(bytes))
		{
			using (var reader = new BinaryReader(m))
			{
				SetValue(System.Convert.ToUInt32(reader.ReadByte()));
			}
		}
	}
}
