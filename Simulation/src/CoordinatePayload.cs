using System.IO;

/// <summary>
/// Two ints sent as one signed byte each, so only values -128 to 127 round-trip; 200 comes back as
/// -56.
/// </summary>
internal sealed class CoordinatePayload : BinaryPayload2
{
    private int _firstValue;
    private int _secondValue;

    public CoordinatePayload(byte[] data) : base(data)
    {
    }

    public CoordinatePayload(int firstValue, int secondValue)
    {
        SetFirstValue(firstValue);
        SetSecondValue(secondValue);
    }

    public int GetFirstValue()
    {
        return _firstValue;
    }

    private void SetFirstValue(int value)
    {
        _firstValue = value;
    }

    public int GetSecondValue()
    {
        return _secondValue;
    }

    private void SetSecondValue(int value)
    {
        _secondValue = value;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((sbyte)GetFirstValue());
                writer.Write((sbyte)GetSecondValue());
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
                // The byte is read back as sbyte to keep the sign of negative values.
                SetFirstValue((sbyte)reader.ReadByte());
                SetSecondValue((sbyte)reader.ReadByte());
            }
        }
    }
}
