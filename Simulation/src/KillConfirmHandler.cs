using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server confirmed a kill: the kill listeners hear the killer, with the killer's name.
/// </summary>
internal sealed class KillConfirmHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    KillConfirmEventArgs _payload;

    [Inject]
    internal EventBus Events { private get; set; }

    [Inject]
    internal NameIdRegistry PlayerNames { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as KillConfirmEventArgs;
        return this;
    }

    public void Execute()
    {
        Events.RaiseKill(new BaseEventArgs(_payload.killerId, PlayerNames.GetName(_payload.killerId)));
    }
}
