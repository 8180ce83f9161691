using System;

namespace PlayerEvriVex
{
	/// <summary>
	/// An error of the back-end or of the client library, with its ErrorCode.
	/// </summary>
	public class PlayerIOError : Exception
	{
		public readonly ErrorCode ErrorCode;

		public PlayerIOError(ErrorCode errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public override string ToString()
		{
			return "[PlayerIOError] " + ErrorCode + ": " + Message;
		}
	}
}
