/*
 * Drives the garage HUD's robot ranking: the local robot's ranking, capped at the threshold of the
 * HUD's highest regular tier, and its share of that threshold. The HUD is updated when it asks and
 * whenever the ranking changes.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    internal sealed class RobotRankingPresenter : IDependencyAware, IWaitForFrameworkDestruction
    {
        [Inject]
        internal ICubeStatsTracker RankingSource { private get; set; }

        [Inject]
        internal ITierData TierData { private get; set; }

        private HUDRobotRankingUpdater _updater;
        private List<float> _tierThresholds;

        void IDependencyAware.OnDependenciesInjected()
        {
            RankingSource.AddProgressListener(OnRankingChanged);
            TierData.RegisterOnTierDataLoaded(OnTierDataLoaded);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            RankingSource.RemoveProgressListener(OnRankingChanged);
        }

        public void RegisterRobotRankingUpdater(HUDRobotRankingUpdater updater)
        {
            _updater = updater;
        }

        public void UpdateLocalRobotRanking()
        {
            if (_updater == null || _tierThresholds == null || _tierThresholds.Count == 0)
            {
                return;
            }
            int tierElementToCheck = Mathf.Clamp(_updater.maxRegularTier - 1, 0, _tierThresholds.Count - 1);
            float maxRanking = _tierThresholds[tierElementToCheck];
            float ranking = Mathf.Clamp(RankingSource.GetProgress(), 0, maxRanking);
            _updater.UpdateHUD(ranking, maxRanking > 0 ? ranking / maxRanking : 0f);
        }

        private void OnTierDataLoaded(List<float> tierThresholds, List<uint> tierRewards, List<string> tierCategories)
        {
            _tierThresholds = tierThresholds;
            UpdateLocalRobotRanking();
        }

        private void OnRankingChanged(float ranking, uint slot)
        {
            UpdateLocalRobotRanking();
        }
    }
}
