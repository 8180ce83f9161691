/*
 * Stores a string passed to Inject, and on Execute queues it as an announcement on the injected
 * HudNotifier, so Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ServerStringCommand : IInjectableCommand<string>, ICommand
{
    string message;
	HudNotifier serverConnection;

	[Inject]
    internal HudNotifier ServerConnection
	{
		private get
		{
			return serverConnection;
		}
		set
		{
			serverConnection = value;
		}
	}

	public void Execute()
	{
		ServerConnection.QueueAnnouncement(message);
	}

	public ICommand Inject(string senderUnityOrigin)
	{
		message = senderUnityOrigin;
		return this;
	}
}
