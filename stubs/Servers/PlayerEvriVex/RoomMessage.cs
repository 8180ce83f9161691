// Stand-in room server of PlayerEvriVex: a room message (a type and a list of values) in the framing the
// client's Connection uses: type as a 4-byte big-endian length plus UTF-8, a 4-byte value count, then each value
// as a kind byte (0 string, 1 int, 2 uint, 3 long, 5 bool, 6 float, 7 double, 8 bytes) and its big-endian bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class RoomMessage
{
    public string Type;
    public List<object> Values = new List<object>();

    public RoomMessage(string type, params object[] values)
    {
        Type = type;
        Values.AddRange(values);
    }

    public string GetString(int index) { return (string)Values[index]; }
    public int GetInt(int index) { return (int)Values[index]; }
    public uint GetUInt(int index) { return (uint)Values[index]; }

    public byte[] ToBytes()
    {
        MemoryStream stream = new MemoryStream();
        WriteString(stream, Type);
        WriteInt(stream, Values.Count);
        foreach (object value in Values)
        {
            if (value is string) { stream.WriteByte(0); WriteString(stream, (string)value); }
            else if (value is int) { stream.WriteByte(1); WriteBig(stream, BitConverter.GetBytes((int)value)); }
            else if (value is uint) { stream.WriteByte(2); WriteBig(stream, BitConverter.GetBytes((uint)value)); }
            else if (value is long) { stream.WriteByte(3); WriteBig(stream, BitConverter.GetBytes((long)value)); }
            else if (value is bool) { stream.WriteByte(5); stream.WriteByte((bool)value ? (byte)1 : (byte)0); }
            else if (value is float) { stream.WriteByte(6); WriteBig(stream, BitConverter.GetBytes((float)value)); }
            else if (value is double) { stream.WriteByte(7); WriteBig(stream, BitConverter.GetBytes((double)value)); }
            else if (value is byte[]) { byte[] bytes = (byte[])value; stream.WriteByte(8); WriteInt(stream, bytes.Length); stream.Write(bytes, 0, bytes.Length); }
            else throw new ArgumentException("A room message can't hold " + (value == null ? "null" : value.GetType().Name));
        }
        return stream.ToArray();
    }

    public static RoomMessage FromBytes(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        RoomMessage message = new RoomMessage(ReadString(stream));
        int count = ReadInt(stream);
        for (int i = 0; i < count; i++)
        {
            int kind = stream.ReadByte();
            switch (kind)
            {
                case 0: message.Values.Add(ReadString(stream)); break;
                case 1: message.Values.Add(BitConverter.ToInt32(ReadBig(stream, 4), 0)); break;
                case 2: message.Values.Add(BitConverter.ToUInt32(ReadBig(stream, 4), 0)); break;
                case 3: message.Values.Add(BitConverter.ToInt64(ReadBig(stream, 8), 0)); break;
                case 5: message.Values.Add(stream.ReadByte() != 0); break;
                case 6: message.Values.Add(BitConverter.ToSingle(ReadBig(stream, 4), 0)); break;
                case 7: message.Values.Add(BitConverter.ToDouble(ReadBig(stream, 8), 0)); break;
                case 8: message.Values.Add(ReadExactly(stream, ReadInt(stream))); break;
                default: throw new FormatException("Unknown value kind " + kind);
            }
        }
        return message;
    }

    static void WriteInt(Stream stream, int value) { WriteBig(stream, BitConverter.GetBytes(value)); }
    static int ReadInt(Stream stream) { return BitConverter.ToInt32(ReadBig(stream, 4), 0); }

    static void WriteString(Stream stream, string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        WriteInt(stream, bytes.Length);
        stream.Write(bytes, 0, bytes.Length);
    }

    static string ReadString(Stream stream)
    {
        return Encoding.UTF8.GetString(ReadExactly(stream, ReadInt(stream)));
    }

    static void WriteBig(Stream stream, byte[] bytes)
    {
        if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
        stream.Write(bytes, 0, bytes.Length);
    }

    static byte[] ReadBig(Stream stream, int count)
    {
        byte[] bytes = ReadExactly(stream, count);
        if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
        return bytes;
    }

    internal static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0) throw new EndOfStreamException();
            read += n;
        }
        return buffer;
    }
}
