using System.IO;

/// <summary>
/// Network payload of the team base events: the base's team, the owning player, the shot count of
/// a burst and the origin and target ids, each as Int32 except the count (UInt32), 20 bytes.
/// </summary>
internal sealed class BurstFireRequest : BinaryPayload2
{
    public int teamId;
    public int ownerId;
    public uint shotCount;
    public int origin;
    public int target;

    public BurstFireRequest(byte[] data) : base(data)
    {
    }

    public BurstFireRequest(int teamId, int ownerId, uint shotCount, int origin, int target)
    {
        this.teamId = teamId;
        this.ownerId = ownerId;
        this.shotCount = shotCount;
        this.origin = origin;
        this.target = target;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(teamId);
                writer.Write(ownerId);
                writer.Write(shotCount);
                writer.Write(origin);
                writer.Write(target);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            teamId = reader.ReadInt32();
            ownerId = reader.ReadInt32();
            shotCount = reader.ReadUInt32();
            origin = reader.ReadInt32();
            target = reader.ReadInt32();
        }
    }
}
