/*
 * Turns an injected single-byte message into a completed cell entry for the current player and
 * runs an AwardClockCyclesCommand2 with it, so Inject must be called before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class BuildItemCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private SingleByteMessage inputData;

	[Inject]
	public TargetRegistry WorldProvider

	{

		private get;

		set;

	}
	[Inject]
	public CommandFactory2 CommandFactory

	{

		private get;

		set;

	}
	public ICommand Inject(object data)
	{
		// The as-cast leaves inputData null for any other type, and Execute would then throw.
		this.inputData = (data as SingleByteMessage);
		return this;
	}
	public void Execute()
	{
		CellEntry input = new CellEntry(this.inputData.GetPayload(), this.WorldProvider.GetPlayerId(), 1u, CellKind.Completed);
		this.CommandFactory.Build<AwardClockCyclesCommand2>().Inject(ref input).Execute();
	}
}
