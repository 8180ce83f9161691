/*
 * Binary message carrying a header, a body and a string property map. BinaryWriter writes it and
 * BinaryReader reads it back in the same order: header, body, an Int32 pair count, then each key
 * followed by its value.
 */
using System.IO;
using System;
using System.Collections.Generic;

internal sealed class DictionaryMessage : BinaryPayload2
{
	public string header;

	public string body;

	public Dictionary<string, string> properties;

	public DictionaryMessage(byte[] data) : base(data)
	{
	}

	public DictionaryMessage(string header, string body, Dictionary<string, string> properties)
	{
		this.header = header;
		this.body = body;
		this.properties = properties;
	}

	public override byte[] Serialize()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				// Header, body, properties and every key and value must be non-null, since
				// BinaryWriter.Write(string) rejects null.
				writer.Write(header);
				writer.Write(body);
				writer.Write(properties.Count);
				foreach (KeyValuePair<string, string> property in properties)
				{
					writer.Write(property.Key);
					writer.Write(property.Value);
				}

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
				header = reader.ReadString();
				body = reader.ReadString();
				properties = new Dictionary<string, string>();
				for (int count = reader.ReadInt32(), i = 0; i < count; i++)
				{
					string key = reader.ReadString();
					string value = reader.ReadString();
					// Dictionary.Add throws on a repeated key, so a payload with duplicate keys
					// fails to load.
					properties.Add(key, value);
				}
			}
		}
	}
}
