// Stand-in back-end of PlayerEvriVex: a protobuf message read into its fields, by field number.
using System;
using System.Collections.Generic;
using System.Text;

public class ProtoFields
{
    readonly Dictionary<int, List<object>> fields = new Dictionary<int, List<object>>();

    public ProtoFields(byte[] data)
    {
        int position = 0;
        while (position < data.Length)
        {
            ulong tag = ReadVarint(data, ref position);
            int number = (int)(tag >> 3);
            object value;
            switch ((int)(tag & 7))
            {
                case 0: value = ReadVarint(data, ref position); break;
                case 1: value = BitConverter.ToUInt64(data, position); position += 8; break;
                case 2:
                    int length = (int)ReadVarint(data, ref position);
                    byte[] bytes = new byte[length];
                    Buffer.BlockCopy(data, position, bytes, 0, length);
                    position += length;
                    value = bytes;
                    break;
                case 5: value = (ulong)BitConverter.ToUInt32(data, position); position += 4; break;
                default: throw new FormatException("Wire type " + (tag & 7) + " of field " + number);
            }
            List<object> values;
            if (!fields.TryGetValue(number, out values)) fields[number] = values = new List<object>();
            values.Add(value);
        }
    }

    static ulong ReadVarint(byte[] data, ref int position)
    {
        ulong result = 0;
        int shift = 0;
        while (true)
        {
            byte b = data[position++];
            result |= (ulong)(b & 0x7F) << shift;
            if ((b & 0x80) == 0) return result;
            shift += 7;
        }
    }

    List<object> All(int number)
    {
        List<object> values;
        return fields.TryGetValue(number, out values) ? values : new List<object>();
    }

    object Last(int number)
    {
        List<object> values = All(number);
        return values.Count > 0 ? values[values.Count - 1] : null;
    }

    public string String(int number)
    {
        object value = Last(number);
        return value == null ? null : Encoding.UTF8.GetString((byte[])value);
    }

    public int Int(int number)
    {
        object value = Last(number);
        return value == null ? 0 : (int)(ulong)value;
    }

    public bool Bool(int number)
    {
        object value = Last(number);
        return value != null && (ulong)value != 0;
    }

    public byte[] Bytes(int number)
    {
        return (byte[])Last(number);
    }

    public List<string> Strings(int number)
    {
        return All(number).ConvertAll(v => Encoding.UTF8.GetString((byte[])v));
    }

    public List<ProtoFields> Messages(int number)
    {
        return All(number).ConvertAll(v => new ProtoFields((byte[])v));
    }

    /// <summary>
    /// A repeated key/value message field (key = 1, value = 2) as a dictionary.
    /// </summary>
    public Dictionary<string, string> Pairs(int number)
    {
        Dictionary<string, string> pairs = new Dictionary<string, string>();
        foreach (ProtoFields pair in Messages(number)) pairs[pair.String(1) ?? ""] = pair.String(2);
        return pairs;
    }
}
