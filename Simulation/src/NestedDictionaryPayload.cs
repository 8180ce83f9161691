using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Holds unit counts per int key, written as counts followed by entries.
/// </summary>
internal sealed class NestedDictionaryPayload : BinaryPayload2
{
    private Dictionary<int, Dictionary<uint, uint>> _unitCounts;

    public NestedDictionaryPayload(Dictionary<int, Dictionary<uint, uint>> unitCounts)
    {
        SetUnitCounts(unitCounts);
    }

    public NestedDictionaryPayload(byte[] data) : base(data)
    {
    }

    public Dictionary<int, Dictionary<uint, uint>> GetUnitCounts()
    {
        return _unitCounts;
    }

    private void SetUnitCounts(Dictionary<int, Dictionary<uint, uint>> unitCounts)
    {
        _unitCounts = unitCounts;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Outer entry count and keys are written as single bytes; Convert.ToByte throws
                // above 255 or below 0.
                writer.Write(Convert.ToByte(GetUnitCounts().Count));
                foreach (KeyValuePair<int, Dictionary<uint, uint>> entry in GetUnitCounts())
                {
                    writer.Write(Convert.ToByte(entry.Key));
                    // Inner counts are written as full 4-byte ints, unlike the outer count.
                    writer.Write(entry.Value.Keys.Count);
                    foreach (KeyValuePair<uint, uint> unit in entry.Value)
                    {
                        writer.Write(unit.Key);
                        writer.Write(unit.Value);
                    }
                }
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh dictionary is always made, so an empty payload with count 0 still gives an empty
        // map.
        SetUnitCounts(new Dictionary<int, Dictionary<uint, uint>>());
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                int entryCount = Convert.ToInt32(reader.ReadByte());
                for (int i = 0; i < entryCount; i++)
                {
                    int key = Convert.ToInt32(reader.ReadByte());
                    Dictionary<uint, uint> units = new Dictionary<uint, uint>();
                    GetUnitCounts().Add(key, units);
                    int unitCount = reader.ReadInt32();
                    for (int j = 0; j < unitCount; j++)
                    {
                        uint unitKey = reader.ReadUInt32();
                        uint unitValue = reader.ReadUInt32();
                        // A duplicate unit key in the data throws here.
                        units.Add(unitKey, unitValue);
                    }
                }
            }
        }
    }
}
