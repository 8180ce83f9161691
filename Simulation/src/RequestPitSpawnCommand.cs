/*
 * Command that asks the network for a pit spawn point, sending the user name from the service
 * locator as a string payload.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class RequestPitSpawnCommand : ICommand
{
    private NetworkSender _networkDispatcher;
    private CommandFactory2 _entityFactory;

    [Inject]
    public NetworkSender NetworkDispatcher
    {
        private get
        {
            return this._networkDispatcher;
        }
        set
        {
            this._networkDispatcher = value;
        }
    }

    [Inject]
    public CommandFactory2 EntityFactory
    {
        private get
        {
            return this._entityFactory;
        }
        set
        {
            this._entityFactory = value;
        }
    }

    public void Execute()
    {
        // The user name itself is the value sent as the entry point tag.
        string pitEntryPointTag = ServiceLocator.GetInstance().GetUserName();
        StringPayload payload = new StringPayload(pitEntryPointTag);
        this.NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestPitSpawnPoint, payload);
    }
}
