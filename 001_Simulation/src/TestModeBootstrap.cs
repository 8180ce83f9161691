using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Starts a test-mode battle from the garage's test mode screen: switches the world to the level
/// the match setup names, in the game mode it carries.
/// </summary>
internal sealed class TestModeBootstrap : IInjectableCommand<MatchSetupData>
{
    MatchSetupData _setup;

    [Inject]
    public WorldSwitcher WorldSwitcher { private get; set; }

    public ICommand Inject(MatchSetupData setup)
    {
        _setup = setup;
        return this;
    }

    public void Execute()
    {
        WorldSwitcher.SwitchToGameMode(_setup.GetGameMode(), _setup.GetMaxPlayers(), _setup);
    }
}
