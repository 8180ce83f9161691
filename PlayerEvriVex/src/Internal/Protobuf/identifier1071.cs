using System.IO;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Whole-message protobuf serializer of the channel.
	/// </summary>
	public static class identifier1071
	{
		public static byte[] Serialize(identifier1044 message)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				message.CalculateSize(stream);
				message.Serialize(new identifier1070(stream), stream);
				return stream.ToArray();
			}
		}

		public static T Deserialize<T>(Stream stream) where T : identifier1044, new()
		{
			T message = new T();
			message.Deserialize(new identifier1068(stream));
			return message;
		}
	}
}
