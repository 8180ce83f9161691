using Svelto.Command;
using Svelto.IoC;

internal sealed class StateUpdateCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    public StateUpdateCommand()
    {
    }

    [Inject]
    internal LeaderboardPresenter GameState
    {
        get
        {
            return this.gameState;
        }
        set
        {
            this.gameState = value;
        }
    }

    [Inject]
    internal ISaveService SaveService
    {
        private get
        {
            return this.saveService;
        }
        set
        {
            this.saveService = value;
        }
    }

    public ICommand Inject(object obj)
    {
        this.message = (obj as PlayerStatsMessage);
        return this;
    }

    /// <summary>
    /// Injects the message first. A non-PlayerStatsMessage becomes null and throws here.
    /// </summary>
    public void Execute()
    {
        this.SaveService.ReportLeader(this.message.GetShield());
        this.GameState.OnScoreChanged(this.message.GetCategory(), this.message.GetTargetId(), this.message.GetTimestamp(), this.message.GetHealth(), this.message.GetShield());
    }

    private PlayerStatsMessage message;

    private LeaderboardPresenter gameState;

    private ISaveService saveService;
}
