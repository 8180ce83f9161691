/*
 * Turns an injected SmallIntPayload into a CellEntry of kind Unit with a count of 1u, and runs a
 * freshly built AwardClockCyclesCommand2 with it.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class SpawnUnitCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private SmallIntPayload _payload;

    [Inject]
    public CommandFactory2 EntityFactory { private get; set; }

    public ICommand Inject(object value)
    {
        // Must precede Execute; a payload of another type leaves _payload null.
        _payload = value as SmallIntPayload;
        return this;
    }

    public void Execute()
    {
        CellEntry cellEntry = new CellEntry(_payload.Value, _payload.GetValue(), 1u, CellKind.Unit);
        EntityFactory.Build<AwardClockCyclesCommand2>().Inject(ref cellEntry).Execute();
    }
}
