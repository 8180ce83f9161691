using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The server set the two fusion shields' states: each team's flag (the team is the flag's index) goes to the shields' listeners.
/// </summary>
internal sealed class ShieldStateSetter : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ShieldStatesEventArgs _payload;

    [Inject]
    internal ShieldEventSource ShieldEvents { private get; set; }

    public ICommand Inject(object dependency)
    {
        // A payload of any other type leaves the field null, and Execute then throws.
        _payload = dependency as ShieldStatesEventArgs;
        return this;
    }

    public void Execute()
    {
        for (int team = 0; team < _payload.Flags.Length; team++)
        {
            ShieldEvents.SetShieldState(team, _payload.Flags[team]);
        }
    }
}
