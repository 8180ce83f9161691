/*
 * Turns an incoming message into a clock-cycle award. Inject stores its argument as a
 * SingleByteMessage. Execute then packs the message payload, the local player id from the injected
 * registry, the amount 1 and CellKind.ClockCycles into a CellEntry, and builds and runs
 * AwardClockCyclesCommand2 through the injected factory. Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal sealed class CreateUnitCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    private SingleByteMessage message;

    private TargetRegistry rosterService;

    private CommandFactory2 contextRoot;

    [Svelto.IoC.Inject]
    public TargetRegistry RosterService
    {
        private get
        {
            return rosterService;
        }
        set
        {
            rosterService = value;
        }
    }

    [Svelto.IoC.Inject]
    public CommandFactory2 ContextRoot
    {
        private get
        {
            return contextRoot;
        }
        set
        {
            contextRoot = value;
        }
    }

    public ICommand Inject(object value)
    {
        // The as cast stores null for an argument of any other type.
        message = value as SingleByteMessage;
        return this;
    }

    public void Execute()
    {
        CellEntry inParams = new CellEntry(message.GetPayload(), RosterService.GetPlayerId(), 1u, CellKind.ClockCycles);
        ContextRoot.Build<AwardClockCyclesCommand2>().Inject(ref inParams).Execute();
    }
}
