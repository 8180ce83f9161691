/*
 * Converts a string-to-int dictionary to and from bytes: a 32-bit count, then for each entry a
 * length-prefixed string key and a 32-bit value, which Deserialize reads back in the same order.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class StringIntMapData : BinaryPayload2
{
	public StringIntMapData(Dictionary<string, int> entries)
	{
		this.SetEntries(entries);
	}

	public StringIntMapData(byte[] data) : base(data)
	{
	}

	public Dictionary<string, int> GetEntries()
	{
		// Returns the stored dictionary itself, so a caller's changes show up in later Serialize
		// output.
		return this.mEntries;
	}

	private void SetEntries(Dictionary<string, int> entries)
	{
		this.mEntries = entries;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write(this.GetEntries().Count);
				foreach (KeyValuePair<string, int> entry in this.GetEntries())
				{
					writer.Write(entry.Key);
					writer.Write(entry.Value);
				}
				return stream.ToArray();
			}
		}
	}

	public override void Deserialize(byte[] data)
	{
		// The old dictionary is replaced before reading; a repeated key makes Add throw, and data
		// shorter than its count promises throws while reading.
		this.SetEntries(new Dictionary<string, int>());
		using (MemoryStream stream = new MemoryStream(data))
		{
			using (BinaryReader reader = new BinaryReader(stream))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string key = reader.ReadString();
					int value = reader.ReadInt32();
					this.GetEntries().Add(key, value);
				}
			}
		}
	}

	private Dictionary<string, int> mEntries;
}
