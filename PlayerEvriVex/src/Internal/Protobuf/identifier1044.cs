namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// A protobuf message of the channel: writes itself, reads itself and caches its size per pass.
	/// </summary>
	public interface identifier1044
	{
		void Serialize(identifier1070 writer, object sizeCacheId);
		void Deserialize(identifier1068 reader);
		int CalculateSize(object sizeCacheId);
	}
}
