namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// A Yahoo profile as call 601 (social refresh) hands it out (identifier794: UserId 1, DisplayName 2, ...).
	/// </summary>
	internal class identifier959 : YahooProfile
	{
		public identifier959(Channel.identifier794 profile) : base(profile.UserId)
		{
		}
	}
}
