namespace PlayerEvriVex
{
	/// <summary>
	/// A refused registration, with the reason per field.
	/// </summary>
	public class PlayerIORegistrationError : PlayerIOError
	{
		public readonly string UsernameError;
		public readonly string PasswordError;
		public readonly string EmailError;
		public readonly string CaptchaError;

		public PlayerIORegistrationError(ErrorCode errorCode, string message, string usernameError, string passwordError, string emailError, string captchaError) : base(errorCode, message)
		{
			UsernameError = usernameError;
			PasswordError = passwordError;
			EmailError = emailError;
			CaptchaError = captchaError;
		}
	}
}
