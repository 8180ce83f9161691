using System.Collections.Generic;

namespace PlayerEvriVex.Internal
{
	/// <summary>
	/// The Yahoo client the relations reload through, and the Yahoo dialogs, which show through the platform's
	/// dialog with the channel's player token.
	/// </summary>
	internal abstract class identifier96
	{
		public abstract void Refresh(Callback successCallback, Callback<PlayerIOError> errorCallback);

		public static void ShowDialog(string dialog, Dictionary<string, string> options, Channel channel, Callback<Dictionary<string, string>> closedCallback)
		{
			DialogUnity.ShowDialog(dialog, options, channel.PlayerToken, result => closedCallback(result));
		}
	}
}
