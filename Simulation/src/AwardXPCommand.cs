/*
 * Records a stat and the XP as score for a player and sets their level weight. Only when the id is
 * a player target does it also pass the XP to level advancement, scaled up when a bonus purchase
 * has finished. Inject must come before Execute.
 */
using System;
using Svelto.Command;
using Svelto.IoC;

sealed class AwardXPCommand : IInjectableCommand<object>
{
    [Inject]
    public CommandRouter PlayerStatistics { get; set; }

    [Inject]
    public IPlayerLevelAdvancementController LevelAdvancement { private get; set; }

    [Inject]
    public TargetRegistry TargetChecker { private get; set; }

    [Inject]
    internal BonusModifierService BonusModifiers { private get; set; }

    [Inject]
    internal ScoreTracker StatRecorder { private get; set; }

    AwardXPData _data;

    public ICommand Inject(object data)
    {
        _data = data as AwardXPData;
        return this;
    }

    public void Execute()
    {
        PlayerStatistics.RecordStat(_data.GetPlayerId(), _data.GetStatId(), _data.GetStatValue());
        PlayerStatistics.RecordStat(_data.GetPlayerId(), InGameStatId.Score, _data.GetXP());
        StatRecorder.SetLevelWeight(_data.GetPlayerId(), _data.GetXP());

        if (TargetChecker.IsPlayer(TargetType.Player, _data.GetPlayerId()))
        {
            uint xp = _data.GetXP();
            if (BonusModifiers.DidPurchaseFinish())
            {
                // GetCost acts as a percentage: a cost of 25 gives 1.25, so 200 XP becomes 250.
                // Math.Round breaks .5 ties to the even number.
                float multiplier = 1f + BonusModifiers.GetCost() * 0.01f;
                xp = (uint)Math.Round(_data.GetXP() * multiplier);
            }
            LevelAdvancement.UpdatePlayerXP(xp);
        }
    }
}
