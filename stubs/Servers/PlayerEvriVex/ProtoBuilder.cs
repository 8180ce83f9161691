// Stand-in back-end of PlayerEvriVex: writes a protobuf message field by field.
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ProtoBuilder
{
    readonly MemoryStream stream = new MemoryStream();

    void Varint(ulong value)
    {
        while (value >= 0x80)
        {
            stream.WriteByte((byte)(value | 0x80));
            value >>= 7;
        }
        stream.WriteByte((byte)value);
    }

    void Tag(int number, int wireType)
    {
        Varint((ulong)(number << 3 | wireType));
    }

    public ProtoBuilder String(int number, string value)
    {
        if (value == null) return this;
        return Bytes(number, Encoding.UTF8.GetBytes(value));
    }

    public ProtoBuilder Bytes(int number, byte[] value)
    {
        Tag(number, 2);
        Varint((ulong)value.Length);
        stream.Write(value, 0, value.Length);
        return this;
    }

    public ProtoBuilder Int(int number, long value)
    {
        if (value == 0) return this;
        Tag(number, 0);
        Varint((ulong)value);
        return this;
    }

    public ProtoBuilder Bool(int number, bool value)
    {
        return Int(number, value ? 1 : 0);
    }

    public ProtoBuilder Message(int number, ProtoBuilder message)
    {
        return Bytes(number, message.ToArray());
    }

    /// <summary>
    /// A dictionary as a repeated key/value message field (key = 1, value = 2).
    /// </summary>
    public ProtoBuilder Pairs(int number, Dictionary<string, string> pairs)
    {
        foreach (KeyValuePair<string, string> pair in pairs) Message(number, new ProtoBuilder().String(1, pair.Key).String(2, pair.Value));
        return this;
    }

    public byte[] ToArray()
    {
        return stream.ToArray();
    }
}
