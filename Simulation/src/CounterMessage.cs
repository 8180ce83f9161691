using System.IO;

/// <summary>
/// Sends the value as one byte. Convert.ToByte throws outside 0 to 255, so only that range works.
/// </summary>
sealed class CounterMessage : BinaryPayload2
{
    public CounterMessage(int value)
    {
        SetValue(value);
    }

    public CounterMessage(byte[] data)
        : base(data)
    {
    }

    internal int GetValue()
    {
        return value;
    }

    void SetValue(int value)
    {
        this.value = value;
    }

    int value;

    public override byte[] Serialize()
    {
        using (MemoryStream serialized = new MemoryStream())
        using (BinaryWriter write = new BinaryWriter(serialized))
        {
            write.Write(System.Convert.ToByte(GetValue()));

            return serialized.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (MemoryStream reader = new MemoryStream(data))
        using (BinaryReader read = new BinaryReader(reader))
        {
            SetValue(System.Convert.ToInt32(read.ReadByte()));
        }
    }
}
