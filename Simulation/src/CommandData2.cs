using System.IO;

/// <summary>
/// Network payload naming a player and one of the player's figures (the machine spawned for or
/// taken from it): the player id, then the figure id, each as Int32.
/// </summary>
internal sealed class CommandData2 : BinaryPayload2
{
    public int playerID;
    public int figureID;

    public CommandData2(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerID);
                writer.Write(figureID);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            playerID = reader.ReadInt32();
            figureID = reader.ReadInt32();
        }
    }
}
