/*
 * Receives a message object through Inject, and on Execute starts the lobby countdown with the
 * message's Value2. Execute requires that the injected object was a FloatMessage, since the as
 * cast yields null for any other type.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class OpenScreenCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	[Inject]
	public LobbyStartCountdown ScreenService
	{
		private get
		{
			return this.screenService;
		}
		set
		{
			this.screenService = value;
		}
	}

	public ICommand Inject(object command)
	{
		this.message = (command as FloatMessage);
		return this;
	}

	public void Execute()
	{
		this.ScreenService.Start(this.message.Value2);
	}

	private FloatMessage message;

	private LobbyStartCountdown screenService;
}
