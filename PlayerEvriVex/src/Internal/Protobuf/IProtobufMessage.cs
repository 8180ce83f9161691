namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// A protobuf message of the channel: writes itself, reads itself and caches its size per pass.
	/// </summary>
	public interface IProtobufMessage
	{
		void Serialize(ProtobufWriter writer, object sizeCacheId);
		void Deserialize(ProtobufReader reader);
		int CalculateSize(object sizeCacheId);
	}
}
