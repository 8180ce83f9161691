/// <summary>
/// Command that takes ping event data through Inject and, on Execute, sends it as the SetClientPing
/// network event; Inject must come first, or a null payload is sent.
/// </summary>
internal sealed class ClientPingsQuery : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    public Svelto.Command.ICommand Inject(object obj)
    {
        networkData = obj as ClientPingEventArgs;
        return this;
    }

    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.SetClientPing, networkData);
    }

    // Inbound context data
    private ClientPingEventArgs networkData;

    [Svelto.IoC.Inject]
    public NetworkSender EventDispatcher { private get; set; }
}
