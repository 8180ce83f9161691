using System.IO;

/// <summary>
/// Network payload naming an entity and a duration (how long an effect on it lasts): the entity
/// id as Int32, then the duration as Single, 8 bytes.
/// </summary>
internal sealed class CommandData : BinaryPayload2
{
    public int EntityId;
    public float Duration;

    public CommandData(byte[] data) : base(data)
    {
    }

    public CommandData(int entityId, float duration)
    {
        EntityId = entityId;
        Duration = duration;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(EntityId);
                writer.Write(Duration);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            EntityId = reader.ReadInt32();
            Duration = reader.ReadSingle();
        }
    }
}
