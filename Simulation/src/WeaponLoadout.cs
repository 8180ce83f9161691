/*
 * Packs a loadout into seven bytes: slot, level and tier as one byte each, then the category as a
 * little-endian four-byte int. Deserialize reads them back in the same order.
 */
using System.IO;

sealed class WeaponLoadout : BinaryPayload2
{
    public int Slot;
    public int Level;
    public int Tier;
    public WeaponCategory Category;

    public WeaponLoadout(byte[] data) : base(data)
    {
    }

    public WeaponLoadout(int slot, int level, int tier, WeaponCategory category)
    {
        Slot = slot;
        Level = level;
        Tier = tier;
        Category = category;
    }

    public override byte[] Serialize()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            // The byte casts keep only the low eight bits in the default unchecked context, so
            // slot 300 reads back as 44.
            writer.Write((byte)Slot);
            writer.Write((byte)Level);
            writer.Write((byte)Tier);
            writer.Write((int)Category);

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (var stream = new MemoryStream(data))
        using (var reader = new BinaryReader(stream))
        {
            Slot = reader.ReadByte();
            Level = reader.ReadByte();
            Tier = reader.ReadByte();
            Category = (WeaponCategory)reader.ReadInt32();
        }
    }
}
