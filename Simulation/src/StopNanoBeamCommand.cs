/*
 * Sends the injected value, cast to PlayerPositionMessage and null for any other type, as a
 * StopNanoBeam network event.
 */
using Svelto.Command;
using Svelto.IoC;

class StopNanoBeamCommand : IInjectableCommand<object>
{
    [Inject] public NetworkSender Dispatcher { private get; set; }
    PlayerPositionMessage _message;

    public ICommand Inject(object value)
    {
        _message = value as PlayerPositionMessage;

        return this;
    }

    public void Execute()
    {
        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.StopNanoBeam, _message);
    }
}
