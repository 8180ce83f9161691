using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex
{
	/// <summary>
	/// Connects users by user name (or e-mail) and password.
	/// </summary>
	public class QuickConnect
	{
		internal QuickConnect()
		{
		}

		/// <summary>
		/// Connects a user with the simple user system (call 400) and hands back the connected Client.
		/// </summary>
		public void SimpleConnect(string gameId, string usernameOrEmail, string password, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			new SimpleConnectCall
			{
				Channel = PlayerIO.CreateChannel(),
				GameId = gameId,
				UsernameOrEmail = usernameOrEmail,
				Password = password,
				PlayerInsightSegments = playerInsightSegments != null ? new List<string>(playerInsightSegments) : null
			}.CallAsync(successCallback, errorCallback);
		}

		class SimpleConnectCall : Channel.SimpleConnectCaller<Client>
		{
			public override Client Convert(Channel.SimpleConnectOutput output)
			{
				return new Client(Channel, output.UserId);
			}
		}
	}
}
