namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// Whether a generated message's field is required, optional or repeated.
	/// </summary>
	enum ProtobufFieldOption
	{
		Required,
		Optional,
		Repeated
	}
}
