using PlayerEvriVex.Internal;

namespace PlayerEvriVex
{
	/// <summary>
	/// A connected (authenticated) user of the back-end: the entry to its rooms and database.
	/// </summary>
	public class Client
	{
		public string ConnectUserId { get; private set; }

		public Multiplayer Multiplayer { get; private set; }

		public BigDB BigDB { get; private set; }

		internal Client(Channel channel, string connectUserId)
		{
			ConnectUserId = connectUserId;
			Multiplayer = new ServerMultiplayer(channel);
			BigDB = new Internal.BigDB(channel);
		}
	}
}
