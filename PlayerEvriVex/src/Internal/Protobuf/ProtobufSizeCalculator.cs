namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Encoded sizes of protobuf fields: varints take 7 bits a byte, negative int32 is sign-extended to 10 bytes,
	/// floats are 4 bytes and doubles 8, strings and messages carry a varint length.
	/// </summary>
	public class ProtobufSizeCalculator
	{
		public static int GetTagSize(int fieldNumber)
		{
			return GetVarintSize((ulong)(uint)(fieldNumber << 3));
		}

		public static int GetVarintSize(ulong value)
		{
			int size = 1;
			while (value >= 0x80)
			{
				value >>= 7;
				size++;
			}
			return size;
		}

		public static int GetInt32Size(int value)
		{
			return GetVarintSize((ulong)(long)value);
		}

		public static int GetUInt32Size(uint value)
		{
			return GetVarintSize(value);
		}

		public static int GetInt64Size(long value)
		{
			return GetVarintSize((ulong)value);
		}

		public static int GetBoolSize(bool value)
		{
			return 1;
		}

		public static int GetFloatSize(float value)
		{
			return 4;
		}

		public static int GetDoubleSize(double value)
		{
			return 8;
		}

		public static int GetStringSize(string value)
		{
			int length = System.Text.Encoding.UTF8.GetByteCount(value);
			return GetVarintSize((ulong)length) + length;
		}

		public static int GetBytesSize(byte[] value)
		{
			return GetVarintSize((ulong)value.Length) + value.Length;
		}

		public static int GetMessageSize(IProtobufMessage message, object sizeCacheId)
		{
			int length = message.CalculateSize(sizeCacheId);
			return GetVarintSize((ulong)length) + length;
		}
	}
}
