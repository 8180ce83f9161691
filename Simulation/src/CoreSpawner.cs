using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server spawned the protonium core: its listeners place it at the given position.
/// </summary>
internal sealed class CoreSpawner : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
    CompressedVector3Message _payload;

    [Inject]
    public GameEventHub CoreEvents { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as CompressedVector3Message;
        return this;
    }

    public void Execute()
    {
        CoreEvents.RaisePosition(_payload.position);
    }
}
