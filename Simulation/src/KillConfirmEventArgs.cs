using System.IO;

/// <summary>
/// Network payload of a confirmed kill: the killer's and the victim's player ids as Int32, 8 bytes.
/// </summary>
internal sealed class KillConfirmEventArgs : BinaryPayload2
{
    public int killerId;
    public int victimId;

    public KillConfirmEventArgs(byte[] data) : base(data)
    {
    }

    public KillConfirmEventArgs(int killerId, int victimId)
    {
        this.killerId = killerId;
        this.victimId = victimId;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(killerId);
                writer.Write(victimId);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            killerId = reader.ReadInt32();
            victimId = reader.ReadInt32();
        }
    }
}
