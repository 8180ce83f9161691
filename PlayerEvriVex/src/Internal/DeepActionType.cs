namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// What a deep action does at the end of a property path.
	/// </summary>
	public enum DeepActionType
	{
		Get,
		Set,
		Remove
	}
}
