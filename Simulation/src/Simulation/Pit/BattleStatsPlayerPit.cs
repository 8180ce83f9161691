/*
 * Swaps the Pit score panel between a current-kill-streak view during the match and a
 * best-kill-streak view once it ends. The layout toggles its two title objects, while each player
 * widget toggles its labels' parent objects and fills in the points and streak text. Any other
 * stat is passed to the base widget.
 */
namespace Simulation.Pit
{
    ///Huds
    public class BattleStatsPlayerLayoutPit : BattleStatsPlayerLayout
    {
        public UnityEngine.GameObject currentStreakTitle;
        public UnityEngine.GameObject bestStreakTitle;

        protected override void OnGameStart()
        {
            base.OnGameStart();

            currentStreakTitle.SetActive(true);
            bestStreakTitle.SetActive(false);
        }

        public override void GameEnded()
        {
            // The titles are swapped before the base end handling runs, which is the reverse of
            // the order in OnGameStart.
            currentStreakTitle.SetActive(false);
            bestStreakTitle.SetActive(true);

            base.GameEnded();
        }
    }

    public class BattleStatsPlayerWidgetPit : BattleStatsPlayerWidget
    {
        public UILabel pointsLabel;
        public UILabel currentTitleLabel;
        public UILabel bestTitleLabel;

        protected override void OnGameStart()
        {
            base.OnGameStart();

            // Each label's parent object is toggled, so the whole group around the label shows or
            // hides, not just its text.
            currentTitleLabel.transform.parent.gameObject.SetActive(true);
            bestTitleLabel.transform.parent.gameObject.SetActive(false);

            // Both streak labels start at 0, so a new match never shows a value left over from the
            // last one.
            SetStatsLabel(InGameStatId.CurrentKillStreak, 0);
            SetStatsLabel(InGameStatId.BestKillStreak, 0);
        }

        public override void SetStatsLabel(InGameStatId statId, uint value)
        {
            switch (statId)
            {
                case InGameStatId.Points:
                    pointsLabel.text = value.ToString();
                    break;

                case InGameStatId.CurrentKillStreak:
                    currentTitleLabel.text = StatFormatter.FormatStreakTitle(value);
                    break;

                case InGameStatId.BestKillStreak:
                    bestTitleLabel.text = StatFormatter.FormatStreakTitle(value);
                    break;

                default:
                    base.SetStatsLabel(statId, value);
                    break;
            }
        }

        public override void GameEnd()
        {
            currentTitleLabel.transform.parent.gameObject.SetActive(false);
            bestTitleLabel.transform.parent.gameObject.SetActive(true);
        }
    }
}
