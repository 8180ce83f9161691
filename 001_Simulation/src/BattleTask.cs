using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Asks the server for a spawn point for the client the payload names, to (re)enter the battle.
/// </summary>
internal sealed class BattleTask : IInjectableCommand<StringPayload>
{
    StringPayload _payload;

    [Inject]
    public NetworkSender NetworkDispatcher { private get; set; }

    public ICommand Inject(StringPayload payload)
    {
        _payload = payload;
        return this;
    }

    public void Execute()
    {
        NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestSpawnPoint, _payload);
    }
}
