/*
 * Converts a map of small integer keys to uint-to-uint maps into bytes and back, using
 * BinaryWriter and BinaryReader in little-endian order. The layout is one byte for the outer
 * count, then for each entry one byte for the key, a 4-byte inner count and 8 bytes per pair.
 * Serialize and Deserialize must keep this layout in step.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class NestedMapSerializer : BinaryPayload2
{
    private Dictionary<int, Dictionary<uint, uint>> dictionary;

    public NestedMapSerializer(Dictionary<int, Dictionary<uint, uint>> value)
    {
        this.setDictionary(value);
    }

    public NestedMapSerializer(byte[] value) : base(value)
    {
    }

    public Dictionary<int, Dictionary<uint, uint>> GetLookup()
    {
        return this.dictionary;
    }

    private void setDictionary(Dictionary<int, Dictionary<uint, uint>> value)
    {
        this.dictionary = value;
    }

    public override byte[] Serialize()
    {
        MemoryStream output = new MemoryStream();
        try
        {
            BinaryWriter writer = new BinaryWriter(output);
            try
            {
                // Convert.ToByte throws OverflowException when there are more than 255 outer
                // entries, and for any key outside 0 to 255.
                writer.Write(Convert.ToByte(this.GetLookup().Count));
                using (Dictionary<int, Dictionary<uint, uint>>.Enumerator enumerator = this.GetLookup().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<int, Dictionary<uint, uint>> current = enumerator.Current;
                        writer.Write(Convert.ToByte(current.Key));
                        // Example: {3: {10: 20}} writes 01 and 03, then the count 1 as four bytes,
                        // then 10 and 20 as four bytes each, for 14 bytes in all.
                        writer.Write(current.Value.Keys.Count);
                        using (Dictionary<uint, uint>.Enumerator enumerator2 = current.Value.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                KeyValuePair<uint, uint> pair2 = enumerator2.Current;
                                writer.Write(pair2.Key);
                                writer.Write(pair2.Value);
                            }
                        }
                    }
                }
                // The array is taken before the writer and the stream are disposed in the finally
                // blocks.
                byte[] buffer2 = output.ToArray();
                return buffer2;
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }
        }
        finally
        {
            output.Dispose();
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        // Any previous map is replaced, not merged.
        this.setDictionary(new Dictionary<int, Dictionary<uint, uint>>());
        MemoryStream input = new MemoryStream(bytes);
        try
        {
            BinaryReader reader = new BinaryReader(input);
            try
            {
                int num = Convert.ToInt32(reader.ReadByte());
                for (int i = 0; i < num; i++)
                {
                    int key = Convert.ToInt32(reader.ReadByte());
                    Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
                    // Add throws ArgumentException on a duplicate outer or inner key, and
                    // truncated input makes the reader throw EndOfStreamException.
                    this.GetLookup().Add(key, dictionary);
                    int num3 = reader.ReadInt32();
                    for (int j = 0; j < num3; j++)
                    {
                        uint num5 = reader.ReadUInt32();
                        uint num6 = reader.ReadUInt32();
                        dictionary.Add(num5, num6);
                    }
                }
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
        }
        finally
        {
            input.Dispose();
        }
    }
}
