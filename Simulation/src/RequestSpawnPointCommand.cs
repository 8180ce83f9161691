/*
 * Sends a RequestSpawnPoint network event that carries the current user name as a string payload.
 * NetworkDispatcher must be injected before Execute runs.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class RequestSpawnPointCommand : ICommand
{
    private NetworkSender networkDispatcher;
    private CommandFactory2 container;

    [Inject]
    public NetworkSender NetworkDispatcher
    {
        private get { return networkDispatcher; }
        set { networkDispatcher = value; }
    }

    [Inject]
    public CommandFactory2 Container
    {
        private get { return container; }
        set { container = value; }
    }

    public void Execute()
    {
        // The name is read at execution time, so it reflects the user at the moment the command
        // runs.
        string userName = ServiceLocator.GetInstance().GetUserName();
        StringPayload payload = new StringPayload(userName);
        NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestSpawnPoint, payload);
    }
}
