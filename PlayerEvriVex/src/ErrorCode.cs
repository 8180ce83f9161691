namespace PlayerEvriVex
{
	/// <summary>
	/// The kind of a PlayerIOError. The server sends the number as a varint.
	/// </summary>
	public enum ErrorCode
	{
		GeneralError = 0,
		InternalError = 1,
		NetworkIssue = 2,
		ArgumentOutOfRange = 3,
		CircularReference = 4,
		YahooNotLoaded = 5
	}
}
