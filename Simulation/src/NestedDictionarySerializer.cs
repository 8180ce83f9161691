using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Binary payload that maps an int key to a uint-to-uint dictionary.
/// </summary>
internal sealed class NestedDictionarySerializer : BinaryPayload2
{
    private Dictionary<int, Dictionary<uint, uint>> data;

    public NestedDictionarySerializer(Dictionary<int, Dictionary<uint, uint>> data)
    {
        SetData(data);
    }

    public NestedDictionarySerializer(byte[] bytes)
        : base(bytes)
    {
    }

    public Dictionary<int, Dictionary<uint, uint>> GetData()
    {
        return data;
    }

    private void SetData(Dictionary<int, Dictionary<uint, uint>> value)
    {
        data = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // Layout: byte outer count, then per entry a byte key, an Int32 inner count and uint
            // key/value pairs. Convert.ToByte throws OverflowException when the count or a key is
            // outside 0..255, so the format allows at most 255 outer entries with keys in that
            // range.
            writer.Write(Convert.ToByte(GetData().Count));
            foreach (KeyValuePair<int, Dictionary<uint, uint>> outer in GetData())
            {
                writer.Write(Convert.ToByte(outer.Key));
                // Example: one outer entry {3: {10:20}} gives 1 + 1 + 4 + 8 = 14 bytes.
                writer.Write(outer.Value.Keys.Count);
                foreach (KeyValuePair<uint, uint> inner in outer.Value)
                {
                    writer.Write(inner.Key);
                    writer.Write(inner.Value);
                }
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        // Data is replaced outright, so a failed read leaves a partly filled dictionary.
        SetData(new Dictionary<int, Dictionary<uint, uint>>());
        using (MemoryStream stream = new MemoryStream(bytes))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int outerCount = Convert.ToInt32(reader.ReadByte());
            for (int i = 0; i < outerCount; i++)
            {
                int key = Convert.ToInt32(reader.ReadByte());
                Dictionary<uint, uint> entries = new Dictionary<uint, uint>();
                // Add throws on a duplicate outer key, and likewise on a duplicate inner key
                // below.
                GetData().Add(key, entries);
                int innerCount = reader.ReadInt32();
                for (int j = 0; j < innerCount; j++)
                {
                    uint entryKey = reader.ReadUInt32();
                    uint entryValue = reader.ReadUInt32();
                    entries.Add(entryKey, entryValue);
                }
            }
        }
    }
}
