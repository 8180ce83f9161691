/*
 * Builds a CellEntry of kind ClockCycles with a count of 1 from the injected SmallIntPayload, then
 * runs AwardClockCyclesCommand2 with it through the command factory; Inject must run before
 * Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class AwardClockCyclesHandler : IInjectableCommand<object>
{
    private SmallIntPayload _payload;

    [Inject]
    public CommandFactory2 CommandDispatcher { private get; set; }

    public ICommand Inject(object dependency)
    {
        _payload = dependency as SmallIntPayload;
        return this;
    }

    public void Execute()
    {
        CellEntry entry = new CellEntry(_payload.Value, _payload.GetValue(), 1u, CellKind.ClockCycles);
        CommandDispatcher.Build<AwardClockCyclesCommand2>().Inject(ref entry).Execute();
    }
}
