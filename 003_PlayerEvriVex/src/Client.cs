using PlayerEvriVex.Internal;

namespace PlayerEvriVex
{
	/// <summary>
	/// A connected (authenticated) user of the back-end: the entry to its rooms and database.
	/// </summary>
	public class Client
	{
		readonly identifier114 channel;

		public string ConnectUserId { get; private set; }

		public Multiplayer Multiplayer { get; private set; }

		internal Client(identifier114 channel, string connectUserId)
		{
			this.channel = channel;
			ConnectUserId = connectUserId;
			Multiplayer = new ServerMultiplayer(channel);
		}
	}
}
