namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// A Yahoo profile as call 601 (social refresh) hands it out (SocialProfile: UserId 1, DisplayName 2, ...).
	/// </summary>
	internal class identifier959 : YahooProfile
	{
		public identifier959(Channel.SocialProfile profile) : base(profile.UserId)
		{
		}
	}
}
