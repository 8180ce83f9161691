using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server's Pit mode state: the elimination and capture score tables and the first-place
/// player, handed to the leaderboard.
/// </summary>
internal sealed class PitModeStateHandler : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    TableSnapshot _payload;

    [Inject]
    internal LeaderboardPresenter Leaderboard { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as TableSnapshot;
        return this;
    }

    public void Execute()
    {
        Leaderboard.SetScores(_payload.GetPrimaryTable(), _payload.GetSecondaryTable(), _payload.GetChecksum());
    }
}
