namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The protobuf scalar types a generated message's primitive field can have.
	/// </summary>
	enum ProtobufType
	{
		Double,
		Float,
		Int32,
		Int64,
		UInt32,
		UInt64,
		SInt32,
		SInt64,
		Fixed32,
		Fixed64,
		SFixed32,
		SFixed64,
		Bool,
		String,
		Bytes
	}
}
