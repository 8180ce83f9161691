/// <summary>
/// Carries two shield flags and converts them to and from bytes. Serialize writes each flag with
/// BinaryWriter as one byte, so the payload is always 2 bytes. Deserialize reads two booleans back
/// in the same order, and any nonzero byte reads as true. The array constructor copies only the
/// first two entries, so the source array needs at least two.
/// </summary>
internal sealed class ShieldStatesEventArgs : BinaryPayload2
{
    public bool[] Flags = new bool[2];

    public ShieldStatesEventArgs(byte[] args) : base(args)
    {
    }

    public ShieldStatesEventArgs(bool[] source)
    {
        for (int i = 0; i < 2; i++)
        {
            Flags[i] = source[i];
        }
    }

    public ShieldStatesEventArgs(bool args)
    {
        for (int i = 0; i < 2; i++)
        {
            Flags[i] = args;
        }
    }

    public override  byte[] Serialize()
    {
        using(var stream = new System.IO.MemoryStream())
        using(var writer = new System.IO.BinaryWriter(stream))
        {
            for(var i = 0;i < 2;i++)
            {
                writer.Write(Flags[i]);
            }

            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] bytes)
    {
        using(var stream = new System.IO.MemoryStream(bytes))
        using(var reader = new System.IO.BinaryReader(stream))
        {
            for(var i = 0;i < 2;i++)
            {
                Flags[i] = reader.ReadBoolean();
            }
        }
    }
}
