using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PlayerEvriVex
{
	/// <summary>
	/// A message of a room Connection: a type and a list of values (string, int, uint, long, bool, float, double,
	/// byte[]). On the wire it is the type as a length-prefixed UTF-8 string, the value count, then each
	/// value as a one-byte kind followed by its bytes (big-endian numbers).
	/// </summary>
	public class Message
	{
		const byte KindString = 0, KindInt = 1, KindUInt = 2, KindLong = 3, KindBool = 5, KindFloat = 6, KindDouble = 7, KindBytes = 8;

		readonly List<object> values = new List<object>();

		public string Type { get; private set; }

		public int Count
		{
			get { return values.Count; }
		}

		public Message(string type)
		{
			Type = type;
		}

		public static Message Create(string type, params object[] parameters)
		{
			Message message = new Message(type);
			message.Add(parameters);
			return message;
		}

		public void Add(params object[] parameters)
		{
			if (parameters == null) return;
			foreach (object value in parameters)
			{
				if (!(value is string || value is int || value is uint || value is long || value is bool || value is float || value is double || value is byte[]))
				{
					throw new PlayerIOError(ErrorCode.GeneralError, "A message can't hold a value of type " + (value == null ? "null" : value.GetType().Name));
				}
				values.Add(value);
			}
		}


		T Get<T>(uint index)
		{
			object value = values[(int)index];
			if (!(value is T))
			{
				throw new PlayerIOError(ErrorCode.GeneralError, "Value " + index + " of message " + Type + " is a " + value.GetType().Name + ", not a " + typeof(T).Name);
			}
			return (T)value;
		}

		public string GetString(uint index) { return Get<string>(index); }
		public int GetInt(uint index) { return Get<int>(index); }
		public uint GetUInt(uint index) { return Get<uint>(index); }
		public long GetLong(uint index) { return Get<long>(index); }
		public bool GetBoolean(uint index) { return Get<bool>(index); }
		public float GetFloat(uint index) { return Get<float>(index); }
		public double GetDouble(uint index) { return Get<double>(index); }
		public byte[] GetByteArray(uint index) { return Get<byte[]>(index); }

		internal byte[] ToBytes()
		{
			using (MemoryStream stream = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				WriteString(writer, Type);
				WriteBigEndian(writer, BitConverter.GetBytes(values.Count));
				foreach (object value in values)
				{
					if (value is string) { writer.Write(KindString); WriteString(writer, (string)value); }
					else if (value is int) { writer.Write(KindInt); WriteBigEndian(writer, BitConverter.GetBytes((int)value)); }
					else if (value is uint) { writer.Write(KindUInt); WriteBigEndian(writer, BitConverter.GetBytes((uint)value)); }
					else if (value is long) { writer.Write(KindLong); WriteBigEndian(writer, BitConverter.GetBytes((long)value)); }
					else if (value is bool) { writer.Write(KindBool); writer.Write((bool)value ? (byte)1 : (byte)0); }
					else if (value is float) { writer.Write(KindFloat); WriteBigEndian(writer, BitConverter.GetBytes((float)value)); }
					else if (value is double) { writer.Write(KindDouble); WriteBigEndian(writer, BitConverter.GetBytes((double)value)); }
					else { byte[] bytes = (byte[])value; writer.Write(KindBytes); WriteBigEndian(writer, BitConverter.GetBytes(bytes.Length)); writer.Write(bytes); }
				}
				writer.Flush();
				return stream.ToArray();
			}
		}

		internal static Message FromBytes(byte[] bytes)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
			{
				Message message = new Message(ReadString(reader));
				int count = BitConverter.ToInt32(ReadBigEndian(reader, 4), 0);
				for (int i = 0; i < count; i++)
				{
					byte kind = reader.ReadByte();
					switch (kind)
					{
						case KindString: message.values.Add(ReadString(reader)); break;
						case KindInt: message.values.Add(BitConverter.ToInt32(ReadBigEndian(reader, 4), 0)); break;
						case KindUInt: message.values.Add(BitConverter.ToUInt32(ReadBigEndian(reader, 4), 0)); break;
						case KindLong: message.values.Add(BitConverter.ToInt64(ReadBigEndian(reader, 8), 0)); break;
						case KindBool: message.values.Add(reader.ReadByte() != 0); break;
						case KindFloat: message.values.Add(BitConverter.ToSingle(ReadBigEndian(reader, 4), 0)); break;
						case KindDouble: message.values.Add(BitConverter.ToDouble(ReadBigEndian(reader, 8), 0)); break;
						case KindBytes: message.values.Add(reader.ReadBytes(BitConverter.ToInt32(ReadBigEndian(reader, 4), 0))); break;
						default: throw new PlayerIOError(ErrorCode.InternalError, "Unknown value kind " + kind + " in message " + message.Type);
					}
				}
				return message;
			}
		}

		static void WriteString(BinaryWriter writer, string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			WriteBigEndian(writer, BitConverter.GetBytes(bytes.Length));
			writer.Write(bytes);
		}

		static string ReadString(BinaryReader reader)
		{
			int length = BitConverter.ToInt32(ReadBigEndian(reader, 4), 0);
			return Encoding.UTF8.GetString(reader.ReadBytes(length));
		}

		static void WriteBigEndian(BinaryWriter writer, byte[] bytes)
		{
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			writer.Write(bytes);
		}

		static byte[] ReadBigEndian(BinaryReader reader, int count)
		{
			byte[] bytes = reader.ReadBytes(count);
			if (bytes.Length < count) throw new EndOfStreamException();
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			return bytes;
		}

	}
}
