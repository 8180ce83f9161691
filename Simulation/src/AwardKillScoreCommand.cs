using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class AwardKillScoreCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    public Svelto.Command.ICommand Inject(object data)
    {
        this.data = data as GameScoreEventArgs;
        return this;
    }

    /// <summary>
    /// Score stats always update; XP goes only to the local player, with any difficulty bonus
    /// applied.
    /// </summary>
    public void Execute()
    {
        Statistics.UpdatePlayerScore(data.GetConnectionId(), InGameStatId.Score, data.GetScore());
        ScoreTracker.SetLevelWeight(data.GetConnectionId(), data.GetScore());

        if (Teams.IsPlayer(TargetType.Player, data.GetConnectionId()))
        {
            uint score = data.GetScore();

            if (LevelBonus.DidPurchaseFinish())
            {
                // Bonus is a percent: 25 gives a multiplier of 1.25, so a score of 10 yields 12.5,
                // which rounds to 12 with banker's rounding.
                float scorePercentModifier = 1 + LevelBonus.GetCost() * 0.01f;
                score = (uint)System.Math.Round(data.GetScore() * scorePercentModifier);
            }

            LevelController.UpdatePlayerXP(score);
        }
    }

    GameScoreEventArgs data;

    [Inject]
    public CommandRouter Statistics
    {
        get;
        set;
    }

    [Inject]
    public TargetRegistry Teams { private get; set; }

    [Inject]
    public IPlayerLevelAdvancementController LevelController { private get; set; }

    [Inject]
    public BonusModifierService LevelBonus { private get; set; }

    [Inject]
    public ScoreTracker ScoreTracker { private get; set; }
}
