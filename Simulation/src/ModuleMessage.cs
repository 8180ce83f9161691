using System.IO;

/// <summary>
/// Four bytes: a flag followed by three values truncated to one byte each.
/// </summary>
internal sealed class ModuleMessage : BinaryPayload2
{
    public bool IsEnabled;
    public int SlotIndex;
    public int rank;
    public ModuleType ModuleKind;

    public ModuleMessage()
    {
    }

    public ModuleMessage(byte[] data) : base(data)
    {
    }

    public ModuleMessage Configure(bool isEnabled, int slotIndex, int moduleRank, ModuleType moduleKind)
    {
        IsEnabled = isEnabled;
        SlotIndex = slotIndex;
        rank = moduleRank;
        ModuleKind = moduleKind;
        return this;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(IsEnabled);
                // SlotIndex and rank wrap above 255. The field order here must match Deserialize.
                writer.Write((byte)SlotIndex);
                writer.Write((byte)rank);
                // ModuleType values above 255 are truncated.
                writer.Write((byte)ModuleKind);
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
                IsEnabled = reader.ReadBoolean();
                SlotIndex = reader.ReadByte();
                rank = reader.ReadByte();
                ModuleKind = (ModuleType)reader.ReadByte();
            }
        }
    }
}
