using System;
using System.IO;

internal sealed class PositionPacket : BinaryPayload2
{
    public PositionPacket(byte[] data) : base(data)
    {
    }

    public PositionPacket(int groupId, System.Collections.Generic.List<ChunkInfo> positions, TargetType target)
    {
        this.groupId = groupId;
        this.positions = positions;
        this.target = target;
    }

    public PositionPacket()
    {
    }

    public void Set(int groupId, System.Collections.Generic.List<ChunkInfo> positions, TargetType target)
    {
        this.groupId = groupId;
        this.positions = positions;
        this.target = target;
    }

    /// <summary>
    /// Layout: a 1-byte group, a 2-byte count, then per entry x, y, z, a 2-byte level and a 1-byte
    /// target. Group and level are truncated by the casts; 300 becomes 44, for example. The target
    /// is written once per entry.
    /// </summary>
    public override byte[] Serialize()
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Groups above 255 wrap, and Deserialize reads back the wrapped value.
                binaryWriter.Write((byte)this.groupId);
                // More than 65535 entries wraps the count, and only count modulo 65536 entries are
                // written.
                ushort value = (ushort)this.positions.Count;
                binaryWriter.Write(value);
                for (int i = 0; i < (int)value; i++)
                {
                    ChunkInfo chunk = this.positions[i];
                    binaryWriter.Write(chunk.Position.x);
                    binaryWriter.Write(chunk.Position.y);
                    binaryWriter.Write(chunk.Position.z);
                    ushort value2 = (ushort)chunk.Level;
                    binaryWriter.Write(value2);
                    // Convert.ToByte throws OverflowException for a target outside 0 to 255.
                    binaryWriter.Write(Convert.ToByte((int)this.target));
                }
                result = memoryStream.ToArray();
            }
        }
        return result;
    }

    public override void Deserialize(byte[] data)
    {
        this.positions = new System.Collections.Generic.List<ChunkInfo>();
        using (MemoryStream memoryStream = new MemoryStream(data))
        {
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                this.groupId = (int)binaryReader.ReadByte();
                int num = (int)binaryReader.ReadUInt16();
                for (int i = 0; i < num; i++)
                {
                    ChunkInfo item = new ChunkInfo();
                    item.Id = this.groupId;
                    item.Position.x = binaryReader.ReadByte();
                    item.Position.y = binaryReader.ReadByte();
                    item.Position.z = binaryReader.ReadByte();
                    ushort level = binaryReader.ReadUInt16();
                    item.Level = level;
                    // Each entry carries a target, and the last one read wins. An empty list
                    // leaves target unchanged.
                    this.target = (TargetType)Convert.ToInt32(binaryReader.ReadByte());
                    this.positions.Add(item);
                }
            }
        }
    }

    public int groupId;

    public System.Collections.Generic.List<ChunkInfo> positions;

    public TargetType target;
}
