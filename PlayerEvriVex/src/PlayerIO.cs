using System;
using System.Collections.Generic;
using PlayerEvriVex.Internal;

namespace PlayerEvriVex
{
	/// <summary>
	/// The static entry of the library: authenticates a user with the back-end and hands back a Client.
	/// The back-end's address comes from the settings STANDIN_HOST and STANDIN_HTTP_PORT.
	/// </summary>
	public static class PlayerIO
	{
		static readonly QuickConnect quickConnect = new QuickConnect();

		/// <summary>
		/// Runs JavaScript in the page that hosts a web player (the dialogs need it there).
		/// </summary>
		public static Action<string> JavaScriptEvaluator;

		public static QuickConnect QuickConnect
		{
			get { return quickConnect; }
		}

		internal static Channel CreateChannel()
		{
			string host = Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1";
			string port = Environment.GetEnvironmentVariable("STANDIN_HTTP_PORT") ?? "18080";
			return new Channel.UnityChannel("http://" + host + ":" + port + "/api");
		}

		/// <summary>
		/// Authenticates with the given arguments (call 13) and hands back the connected Client.
		/// </summary>
		public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			new AuthenticateCall
			{
				Channel = CreateChannel(),
				GameId = gameId,
				ConnectionId = connectionId,
				AuthenticationArguments = authenticationArguments,
				PlayerInsightSegments = playerInsightSegments != null ? new List<string>(playerInsightSegments) : null
			}.CallAsync(successCallback, errorCallback);
		}

		class AuthenticateCall : Channel.AuthenticateCaller<Client>
		{
			public override Client Convert(Channel.AuthenticateOutput output)
			{
				return new Client(Channel, output.UserId);
			}
		}
	}
}
