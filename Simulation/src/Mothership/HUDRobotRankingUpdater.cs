/*
 * Shows the robot ranking as a compact number and as a filled bar scaled to the empty bar's width.
 * It registers with the injected presenter once dependencies arrive, and the presenter drives
 * UpdateHUD.
 */
using UnityEngine;

namespace Mothership
{
    public sealed class HUDRobotRankingUpdater : MonoBehaviour, IDependencyAware
    {
        public GameObject robotRankingBar;
        public UILabel robotRankingValueLabel;
        public UISprite emptyRankingBar;
        public UISprite filledRankingBar;
        public int maxRegularTier = 10;
        public float rootScale = 2;

        private int _maxRankingBarWidth;

        void IDependencyAware.OnDependenciesInjected()
        {
            robotRankingPresenter.RegisterRobotRankingUpdater(this);
        }

        [Svelto.IoC.Inject]
        internal RobotRankingPresenter robotRankingPresenter
        {
            private get;
            set;
        }

        private void Start()
        {
            // This is captured before the first update is requested, because UpdateHUD scales
            // against it.
            _maxRankingBarWidth = emptyRankingBar.width;
            robotRankingBar.SetActive(true);

            if (robotRankingPresenter != null)
            {
                robotRankingPresenter.UpdateLocalRobotRanking();
            }
        }

        public void UpdateHUD(float ranking, float ratio)
        {
            robotRankingValueLabel.text = GameObjectUtils.FormatCompactNumber(ranking);
            // The cast truncates toward zero: a 200-wide empty bar and a ratio of 0.37 give 74.
            int width = (int)(_maxRankingBarWidth * ratio);
            filledRankingBar.SetDimensions(width, filledRankingBar.height);
        }
    }
}
