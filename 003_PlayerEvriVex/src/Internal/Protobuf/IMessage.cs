namespace PlayerIO.Protobuf
{
	/// <summary>
	/// A protobuf message of the channel: writes itself, reads itself and caches its size per pass.
	/// </summary>
	public interface IMessage
	{
		void Serialize(IOutputStream writer, object sizeCacheId);
		void Deserialize(IInputStream reader);
		int CalculateSize(object sizeCacheId);
	}
}
