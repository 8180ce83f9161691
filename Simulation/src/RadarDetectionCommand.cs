using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// A player's first radar detection of a target: awards one clock-cycles cell to the detecting player.
/// </summary>
internal sealed class RadarDetectionCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    SmallIntPayload _payload;

    [Inject]
    public CommandFactory2 EntityFactory { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as SmallIntPayload;
        return this;
    }

    public void Execute()
    {
        CellEntry cellEntry = new CellEntry(_payload.Value, _payload.GetValue(), 1u, CellKind.ClockCycles);
        EntityFactory.Build<AwardClockCyclesCommand2>().Inject(ref cellEntry).Execute();
    }
}
