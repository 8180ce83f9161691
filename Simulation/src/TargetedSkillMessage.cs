/*
 * Binary payload for a skill aimed at a list of chunk targets. Serialize writes ownerId, slot and
 * level as one byte each, duration as a float, a ushort target count, and then for each target its
 * position components, a ushort level and a byte holding the message's targetType. Deserialize
 * reads the fields back in the same order, reading each position component as one byte.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TargetedSkillMessage : BinaryPayload2
{
    public int ownerId;
    public int slot;
    public int level;
    public List<ChunkInfo> targets;
    public TargetType targetType;
    public float duration;

    public TargetedSkillMessage(byte[] data) : base(data)
    {
    }

    public TargetedSkillMessage()
    {
    }

    /// <summary>
    /// Stores the caller's list reference, so later changes to that list change what Serialize
    /// writes.
    /// </summary>
    public void Initialize(int ownerId, int slot, int level, List<ChunkInfo> targets, TargetType targetType, float duration)
    {
        this.ownerId = ownerId;
        this.slot = slot;
        this.level = level;
        this.targets = targets;
        this.targetType = targetType;
        this.duration = duration;
    }

    public void ExtendDuration()
    {
        // Adds 0.001 per call; repeated calls accumulate.
        duration += 0.001f;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Only the low eight bits survive; for example, an ownerId of 300 is sent as 44.
                // The same applies to slot and level.
                writer.Write((byte)ownerId);
                writer.Write((byte)slot);
                writer.Write((byte)level);
                writer.Write(duration);

                // The count is truncated to a ushort, and the loop uses the truncated value, so
                // the header always matches the number of entries written. For example, 70000
                // targets write a count of 4464 and only the first 4464 entries.
                ushort count = (ushort)targets.Count;
                writer.Write(count);

                for (int i = 0; i < count; i++)
                {
                    ChunkInfo target = targets[i];
                    writer.Write(target.Position.x);
                    writer.Write(target.Position.y);
                    writer.Write(target.Position.z);

                    ushort targetLevel = (ushort)target.Level;
                    writer.Write(targetLevel);
                    // The same message-wide targetType is written once per target. Convert.ToByte
                    // throws OverflowException when the value is outside 0 to 255.
                    writer.Write(Convert.ToByte((int)targetType));
                }

                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh list is created, so deserializing twice does not append to old targets.
        targets = new List<ChunkInfo>();

        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // The read order must match Serialize exactly; any change to one needs the same
                // change to the other.
                ownerId = reader.ReadByte();
                slot = reader.ReadByte();
                level = reader.ReadByte();
                duration = reader.ReadSingle();

                int count = reader.ReadUInt16();

                for (int i = 0; i < count; i++)
                {
                    ChunkInfo target = new ChunkInfo();
                    // Every target's Id is set to the owner id that was read.
                    target.Id = ownerId;
                    target.Position.x = reader.ReadByte();
                    target.Position.y = reader.ReadByte();
                    target.Position.z = reader.ReadByte();

                    ushort targetLevel = reader.ReadUInt16();
                    target.Level = targetLevel;
                    // Each target overwrites the message-wide targetType, so the last one read
                    // wins. With zero targets it keeps its previous value.
                    targetType = (TargetType)Convert.ToInt32(reader.ReadByte());
                    targets.Add(target);
                }
            }
        }
    }
}
