using System.IO;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Protobuf reader over a stream. A nested message is read within a limit set from its length prefix.
	/// </summary>
	public class ProtobufReader
	{
		readonly Stream stream;
		long limit = long.MaxValue;

		public ProtobufReader(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Reads the next field's number and wire type; false at the end of the stream or of the current message.
		/// </summary>
		public bool ReadHeader(out int fieldNumber, out WireType wireType)
		{
			fieldNumber = 0;
			wireType = WireType.Varint;
			if (stream.Position >= limit) return false;
			int first = stream.ReadByte();
			if (first < 0) return false;
			ulong tag = first < 0x80 ? (ulong)first : ReadVarintRest((ulong)first);
			fieldNumber = (int)(tag >> 3);
			wireType = (WireType)(int)(tag & 7);
			return true;
		}

		public ulong ReadVarint()
		{
			return ReadVarintRest((ulong)ReadByte());
		}

		ulong ReadVarintRest(ulong first)
		{
			ulong result = first & 0x7F;
			int shift = 7;
			ulong b = first;
			while ((b & 0x80) != 0)
			{
				if (shift > 63) throw new ProtobufException.InvalidProtobufStream("Malformed varint");
				b = (ulong)ReadByte();
				result |= (b & 0x7F) << shift;
				shift += 7;
			}
			return result;
		}

		int ReadByte()
		{
			int b = stream.ReadByte();
			if (b < 0) throw new ProtobufException.InvalidProtobufStream("Unexpected end of message");
			return b;
		}

		byte[] ReadRaw(int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0) throw new ProtobufException.InvalidProtobufStream("Unexpected end of message");
				read += n;
			}
			return buffer;
		}

		byte[] ReadLittleEndian(int count)
		{
			byte[] bytes = ReadRaw(count);
			if (!System.BitConverter.IsLittleEndian) System.Array.Reverse(bytes);
			return bytes;
		}

		public int ReadInt32()
		{
			return (int)ReadVarint();
		}

		public uint ReadUInt32()
		{
			return (uint)ReadVarint();
		}

		public long ReadInt64()
		{
			return (long)ReadVarint();
		}

		public bool ReadBool()
		{
			return ReadVarint() != 0;
		}

		public float ReadFloat()
		{
			return System.BitConverter.ToSingle(ReadLittleEndian(4), 0);
		}

		public double ReadDouble()
		{
			return System.BitConverter.ToDouble(ReadLittleEndian(8), 0);
		}

		public byte[] ReadBytes()
		{
			return ReadRaw((int)ReadVarint());
		}

		public string ReadString()
		{
			return System.Text.Encoding.UTF8.GetString(ReadBytes());
		}

		public T ReadMessage<T>(T message) where T : IProtobufMessage
		{
			long length = (long)ReadVarint();
			long outer = limit;
			limit = stream.Position + length;
			message.Deserialize(this);
			stream.Position = limit;
			limit = outer;
			return message;
		}

		/// <summary>
		/// Skips a field of an unknown number.
		/// </summary>
		public void Skip(int fieldNumber, WireType wireType)
		{
			switch (wireType)
			{
				case WireType.Varint: ReadVarint(); break;
				case WireType.Fixed64: ReadRaw(8); break;
				case WireType.LengthDelimited: ReadRaw((int)ReadVarint()); break;
				case WireType.Fixed32: ReadRaw(4); break;
				default: throw new ProtobufException.InvalidProtobufStream(fieldNumber, "wire type " + (int)wireType);
			}
		}
	}
}
