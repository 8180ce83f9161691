namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The kind of value a DbValue holds.
	/// </summary>
	public enum DbValueType
	{
		String,
		Int,
		UInt,
		Long,
		Bool,
		Float,
		Double,
		ByteArray,
		DateTime,
		Array,
		Obj
	}
}
