/*
 * Sends the RequestRespawnPoint network event, with a newly built BinaryPayload2, each time the
 * command is executed.
 */
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class RequestRespawnCommand : ICommand
{
    [Inject]
    internal NetworkSender NetworkDispatcher { private get; set; }

    public void Execute()
    {
        NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestRespawnPoint, new BinaryPayload2());
    }
}
