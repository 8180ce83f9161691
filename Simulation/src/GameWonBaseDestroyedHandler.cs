/// <summary>
/// Command run when the match is won by destroying a base. Execute marks the game result as Won,
/// resumes the injected WeaponAimReporter, and sends a SendCommand if the local player's id is
/// registered as a Player target. It then hands _parameter.value to EffectPlacer with a callback
/// that builds and runs GameWonHandler, so that handler runs only when the callback fires, not
/// during Execute. Inject must be given a ValueSerializer first, since any other object leaves
/// _parameter null and Execute then reads its value.
/// </summary>
sealed class GameWonBaseDestroyedHandler : Svelto.Command.IInjectableCommand<object>
{
    ValueSerializer                                    _parameter;
    CommandFactory2                                    _commandBuilder;
    TargetRegistry                                     _localPlayer;
    TargetRegistry2                                    _targetFilter;
    EffectPlacer                                       _actionScheduler;
    WeaponAimReporter                                  _matchEndService;
    GameEndState                                       _gameStateController;

    public Svelto.Command.ICommand Inject(object parameter)
    {
        _parameter = parameter as ValueSerializer;

        return this;
    }
    public GameWonBaseDestroyedHandler()
    {
    }

    [Svelto.IoC.Inject]
    public CommandFactory2                              CommandBuilder { private get { return _commandBuilder; } set { _commandBuilder = value; } }
    [Svelto.IoC.Inject]
    public TargetRegistry                               LocalPlayer { private get { return _localPlayer; } set { _localPlayer = value; } }
    [Svelto.IoC.Inject]
    public TargetRegistry2                              TargetFilter { private get { return _targetFilter; } set { _targetFilter = value; } }
    [Svelto.IoC.Inject]
    public EffectPlacer                                 ActionScheduler { private get { return _actionScheduler; } set { _actionScheduler = value; } }
    [Svelto.IoC.Inject]
    internal WeaponAimReporter                          MatchEndService { private get { return _matchEndService; } set { _matchEndService = value; } }
    [Svelto.IoC.Inject]
    public GameEndState                                 GameStateController { private get { return _gameStateController; } set { _gameStateController = value; } }

    public void Execute()
    {
        GameStateController.SetResult(Simulation.GameStateResult.Won);

        MatchEndService.Resume();

        if (TargetFilter.ContainsTarget(TargetType.Player, LocalPlayer.GetPlayerId()))
        {
            SendCommand sendCommand = CommandBuilder.Build<SendCommand>();
            sendCommand.Execute();
        }

        ActionScheduler.PlaceEffect(_parameter.Value, () => {
            Svelto.Command.ICommand gameWon = CommandBuilder.Build<GameWonHandler>();
            gameWon.Execute();
        });
    }
}
