using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The carrier dropped the protonium core: its listeners drop it at the given position.
/// </summary>
internal sealed class CoreDropHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
    MachinePositionData _payload;

    [Inject]
    public GameEventHub CoreEvents { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as MachinePositionData;
        return this;
    }

    public void Execute()
    {
        CoreEvents.RaiseTarget(_payload.Position);
    }
}
