using System.IO;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Protobuf writer over a stream. It derives from the size helper, so its pieces may ask it for sizes too.
	/// </summary>
	public class ProtobufWriter : ProtobufSizeCalculator
	{
		readonly Stream stream;

		public ProtobufWriter(Stream stream)
		{
			this.stream = stream;
		}

		public void WriteTag(int fieldNumber, WireType wireType)
		{
			WriteVarint((ulong)(uint)(fieldNumber << 3 | (int)wireType));
		}

		public void WriteVarint(ulong value)
		{
			while (value >= 0x80)
			{
				stream.WriteByte((byte)(value | 0x80));
				value >>= 7;
			}
			stream.WriteByte((byte)value);
		}

		public void WriteInt32(int value)
		{
			WriteVarint((ulong)(long)value);
		}

		public void WriteUInt32(uint value)
		{
			WriteVarint(value);
		}

		public void WriteInt64(long value)
		{
			WriteVarint((ulong)value);
		}

		public void WriteBool(bool value)
		{
			stream.WriteByte(value ? (byte)1 : (byte)0);
		}

		public void WriteFloat(float value)
		{
			WriteLittleEndian(System.BitConverter.GetBytes(value));
		}

		public void WriteDouble(double value)
		{
			WriteLittleEndian(System.BitConverter.GetBytes(value));
		}

		void WriteLittleEndian(byte[] bytes)
		{
			if (!System.BitConverter.IsLittleEndian) System.Array.Reverse(bytes);
			stream.Write(bytes, 0, bytes.Length);
		}

		public void WriteString(string value)
		{
			WriteBytes(System.Text.Encoding.UTF8.GetBytes(value));
		}

		public void WriteBytes(byte[] value)
		{
			WriteVarint((ulong)value.Length);
			stream.Write(value, 0, value.Length);
		}

		public void WriteMessage(IProtobufMessage message, object sizeCacheId)
		{
			WriteVarint((ulong)message.CalculateSize(sizeCacheId));
			message.Serialize(this, sizeCacheId);
		}
	}
}
