namespace PlayerEvriVex
{
	/// <summary>
	/// A Yahoo user among the player's relations, by the user id the friend lookups key on.
	/// </summary>
	public class YahooProfile
	{
		public readonly string UserId;

		protected YahooProfile(string userId)
		{
			UserId = userId;
		}
	}
}
