/*
 * Command that takes SurrenderTimesEventArgs through Inject and, on Execute, passes its four
 * delays in order to the injected ProgressTimer's Configure. Inject must receive that type before
 * Execute, since any other object leaves eventArgs null.
 */
using Mothership;
using Svelto.Command.Dispatcher;
using Svelto.Command;

internal sealed class ForwardCommand3 : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private SurrenderTimesEventArgs eventArgs;

	private ProgressTimer commandExecutor;

	public ForwardCommand3()
	{
	}

	[Svelto.IoC.Inject]
	internal ProgressTimer CommandExecutor
	{
		private get
		{
			return commandExecutor;
		}
		set
		{
			commandExecutor = value;
		}
	}

	public Svelto.Command.ICommand Inject(object dependency)
	{
		eventArgs = dependency as SurrenderTimesEventArgs;
		return this;
	}

	public void Execute()
	{
		CommandExecutor.Configure(eventArgs.delayOne, eventArgs.delayTwo, eventArgs.delayThree, eventArgs.delayFour);
	}
}
