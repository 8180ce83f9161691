using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server set the two fusion shields' states: the flags are published on the event bus for the shields' listeners.
/// </summary>
internal sealed class ShieldStateSetter : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ShieldStatesEventArgs _payload;

    [Inject]
    internal EventBus Events { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ShieldStatesEventArgs;
        return this;
    }

    public void Execute()
    {
        Events.Publish(_payload);
    }
}
