using System.IO;

using PlayerIO.Protobuf;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Whole-message protobuf serializer of the channel.
	/// </summary>
	public static class identifier1071
	{
		public static byte[] Serialize(IMessage message)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				message.CalculateSize(stream);
				message.Serialize(new IOutputStream(stream), stream);
				return stream.ToArray();
			}
		}

		public static T Deserialize<T>(Stream stream) where T : IMessage, new()
		{
			T message = new T();
			message.Deserialize(new IInputStream(stream));
			return message;
		}
	}
}
