using System.IO;

/// <summary>
/// Network payload of the server's receipt of a player's input change: the player id as Int32 and
/// the server time of the change as Single, 8 bytes.
/// </summary>
internal sealed class ServerInputEventArgs : BinaryPayload2
{
    public int playerId;
    public float timeStamp;

    public ServerInputEventArgs(byte[] data) : base(data)
    {
    }

    public ServerInputEventArgs(int playerId, float timeStamp)
    {
        this.playerId = playerId;
        this.timeStamp = timeStamp;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerId);
                writer.Write(timeStamp);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            playerId = reader.ReadInt32();
            timeStamp = reader.ReadSingle();
        }
    }
}
