using System.IO;

/// <summary>
/// A ping between a client and the server: the client it belongs to, the character it measures,
/// when it was sent (seconds on the sender's clock), and the value with the flag it is returned
/// with. Written as ClientId, charId, timestampSeconds, Value, ReturnFlag.
/// </summary>
internal sealed class ClientPingEventArgs : BinaryPayload2
{
    public int ClientId;
    public int charId;
    public float timestampSeconds;
    public int ReturnFlag;

    public ClientPingEventArgs(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(ClientId);
                writer.Write(charId);
                writer.Write(timestampSeconds);
                writer.Write(Value);
                writer.Write(ReturnFlag);
            }
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            ClientId = reader.ReadInt32();
            charId = reader.ReadInt32();
            timestampSeconds = reader.ReadSingle();
            Value = reader.ReadInt32();
            ReturnFlag = reader.ReadInt32();
        }
    }
}
