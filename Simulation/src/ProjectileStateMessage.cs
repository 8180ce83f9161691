/*
 * Binary payload holding an active flag followed by target and team IDs, read back in the same
 * order.
 */
using System.IO;

internal sealed class ProjectileStateMessage : BinaryPayload2
{
    public bool isActive;
    public int targetId;
    public int teamId;

    public ProjectileStateMessage()
    {
    }

    public ProjectileStateMessage(byte[] data) : base(data)
    {
    }

    public void SetState(bool active, int target, int team)
    {
        isActive = active;
        targetId = target;
        teamId = team;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(isActive);
                // Both IDs are cut to one byte, so the message is three bytes long and IDs above
                // 255 wrap: 257 becomes 1.
                writer.Write((byte)targetId);
                writer.Write((byte)teamId);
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
                isActive = reader.ReadBoolean();
                // IDs read back always fall in the range 0 to 255.
                targetId = reader.ReadByte();
                teamId = reader.ReadByte();
            }
        }
    }
}
