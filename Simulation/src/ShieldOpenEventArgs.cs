using System.IO;
using UnityEngine;

/// <summary>
/// Network payload of a shield opening: player id and module index as Int32, then the rotation
/// as four Singles (x, y, z, w), 24 bytes.
/// </summary>
internal sealed class ShieldOpenEventArgs : BinaryPayload2
{
    public int playerId;
    public int moduleIndex;
    public Quaternion rotation;

    public ShieldOpenEventArgs(byte[] data) : base(data)
    {
    }

    public ShieldOpenEventArgs(int playerId, int moduleIndex, Quaternion rotation)
    {
        this.playerId = playerId;
        this.moduleIndex = moduleIndex;
        this.rotation = rotation;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(playerId);
                writer.Write(moduleIndex);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write(rotation.w);
                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
        {
            playerId = reader.ReadInt32();
            moduleIndex = reader.ReadInt32();
            rotation = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
    }
}
