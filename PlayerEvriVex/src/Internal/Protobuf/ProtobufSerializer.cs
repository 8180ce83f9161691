using System.IO;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Whole-message protobuf serializer of the channel.
	/// </summary>
	public static class ProtobufSerializer
	{
		public static byte[] Serialize(IProtobufMessage message)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				message.CalculateSize(stream);
				message.Serialize(new ProtobufWriter(stream), stream);
				return stream.ToArray();
			}
		}

		public static T Deserialize<T>(Stream stream) where T : IProtobufMessage, new()
		{
			T message = new T();
			message.Deserialize(new ProtobufReader(stream));
			return message;
		}
	}
}
