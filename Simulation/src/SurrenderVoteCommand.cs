using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends the local player's surrender vote (true to surrender) to the server.
/// </summary>
internal sealed class SurrenderVoteCommand : IInjectableCommand<bool>
{
    bool _vote;

    [Inject]
    internal NetworkSender EventDispatcher { private get; set; }

    public ICommand Inject(bool vote)
    {
        _vote = vote;
        return this;
    }

    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.SurrenderVoteCast, new FlagMessage(_vote));
    }
}
