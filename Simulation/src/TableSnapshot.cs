/*
 * Packs two int-keyed tables of uint values and a checksum into bytes and back. Both tables share
 * the same keys: Serialize walks the primary table and looks up each key in the secondary one, and
 * Deserialize rebuilds both tables from fresh dictionaries.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class TableSnapshot : BinaryPayload2
{
    private Dictionary<int, uint> _primaryTable;

    private Dictionary<int, uint> _secondaryTable;

    private int _checksum;

    public TableSnapshot(Dictionary<int, uint> secondaryTable, Dictionary<int, uint> primaryTable, int checksum)
    {
        SetSecondaryTable(secondaryTable);
        SetPrimaryTable(primaryTable);
        SetChecksum(checksum);
    }

    public TableSnapshot(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Layout: one count byte, then for each entry a key byte followed by the primary
                // and secondary values as 4-byte little-endian uints, then the 4-byte checksum.
                // Two entries give 1 + 2×9 + 4 = 23 bytes.
                binaryWriter.Write((byte)GetPrimaryTable().Count);
                // The count and keys take one byte each, so the format holds up to 255 entries
                // with keys 0–255. Every primary key must also be in the secondary table, or the
                // lookup throws KeyNotFoundException.
                foreach (KeyValuePair<int, uint> entry in GetPrimaryTable())
                {
                    binaryWriter.Write((byte)entry.Key);
                    binaryWriter.Write(entry.Value);
                    binaryWriter.Write(GetSecondaryTable()[entry.Key]);
                }
                binaryWriter.Write(GetChecksum());
                return memoryStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // Fresh dictionaries drop anything held before; a repeated key in the data makes Add throw
        // ArgumentException.
        SetPrimaryTable(new Dictionary<int, uint>());
        SetSecondaryTable(new Dictionary<int, uint>());
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                int count = binaryReader.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    int key = binaryReader.ReadByte();
                    uint primaryValue = binaryReader.ReadUInt32();
                    uint secondaryValue = binaryReader.ReadUInt32();
                    GetPrimaryTable().Add(key, primaryValue);
                    GetSecondaryTable().Add(key, secondaryValue);
                }
                SetChecksum(binaryReader.ReadInt32());
            }
        }
    }

    public Dictionary<int, uint> GetPrimaryTable()
    {
        return _primaryTable;
    }

    private void SetPrimaryTable(Dictionary<int, uint> value)
    {
        _primaryTable = value;
    }

    public Dictionary<int, uint> GetSecondaryTable()
    {
        return _secondaryTable;
    }

    private void SetSecondaryTable(Dictionary<int, uint> value)
    {
        _secondaryTable = value;
    }

    public int GetChecksum()
    {
        return _checksum;
    }

    private void SetChecksum(int value)
    {
        _checksum = value;
    }
}
