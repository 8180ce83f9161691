/*
 * Carries one integer code that is serialized as a single byte, so only its low 8 bits survive a
 * round trip.
 */
using System.IO;

internal sealed class CodeMessage : BinaryPayload2
{
    public int Code = -1;

    public CodeMessage(int code)
    {
        Code = code;
    }

    public CodeMessage(byte[] raw)
        : base(raw)
    {
    }

    #region MiniData implementation
    public override byte[] Serialize()
    {
        using (MemoryStream m = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(m))
            {
                // The cast keeps the low byte, and ReadByte gives back an unsigned value from 0 to
                // 255. For example, the default -1 is written as 255 and read back as 255, not -1.
                writer.Write((byte)Code);
                return m.ToArray();
            }
        }
    }
    public override void Deserialize(byte[] raw)
    {
        using (MemoryStream m = new MemoryStream(raw))
        {
            using (BinaryReader reader = new BinaryReader(m))
            {
                Code = reader.ReadByte();
            }
        }
    }
    #endregion             
}
