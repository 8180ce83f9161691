namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Protobuf wire types.
	/// </summary>
	public enum WireType
	{
		Varint = 0,
		Fixed64 = 1,
		LengthDelimited = 2,
		Fixed32 = 5
	}
}
