using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server received a player's input change: the reconciliation system learns up to which time
/// that player's requests are confirmed.
/// </summary>
internal sealed class ServerInputHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ServerInputEventArgs _payload;

    [Inject]
    internal ServerReconciliationSystem Reconciliation { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ServerInputEventArgs;
        return this;
    }

    public void Execute()
    {
        Reconciliation.ConfirmInput(_payload.playerId, _payload.timeStamp);
    }
}
