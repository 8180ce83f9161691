/*
 * Fills a match results panel that splits the player's total reward into standard and premium
 * columns and shows its own open and close sound effects. After injection, it registers as the
 * reward controller's rewards widget, asks the service layer for league parameters, and subscribes
 * to tier data. These replies supply the rating table and the tier index that SetValues uses to
 * cap the displayed rating. SetValues strips the premium, referral and double-bonus multipliers
 * from the total to find base values. It then shows each stage with and without the premium
 * factor. Start caches the Animator and deactivates the object, so the panel starts hidden until
 * PlayShowAnimations.
 */
namespace Mothership
{
    using Fabric;
    using Svelto.IoC;
    using Svelto.ServiceLayer;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

    public sealed class LevelRewardsPitWidget : MonoBehaviour, IDependencyAware, IResultPanel
    {
        [Inject]
        internal IRewardController rewardController { private get; set; }

        [Inject]
        internal IPremiumAccount premium { private get; set; }

        [Inject]
        public IServiceRequestFactory serviceFactory { private get; set; }

        [Inject]
        public ITierData tierData { private get; set; }

        public string closingAnimationName;
        public UILabel StandartAccountLabel;
        public UILabel PremiumAccountLabel;
        public GameObject TotalX2BonusPanel;
        public UILabel RPX2BonusValue;
        public UILabel RPX2BonusPremium;
        public UILabel TTX2BonusValue;
        public UILabel TTX2BonusPremium;
        public UILabel VictoryLabel;
        public UILabel DefeatLabel;
        public UILabel DestroyedLabel;
        public GameObject RankedPanel;
        public UILabel DamageValue;
        public UILabel KillValue;
        public UILabel CurrentTierLabel1;
        public UILabel RPCollectedValue;
        public UILabel RPCollectedPremium;
        public UILabel KillChainTitle;
        public UILabel KillChainValue;
        public UILabel KillChainPremium;
        public UILabel NoobBonusTitleLabel;
        public UILabel NoobBonusValue;
        public UILabel NoobBonusPremium;
        public UISprite NoobBonusRPSprite;
        public UILabel BaseCapturePremium;
        public UISprite BaseCaptureRPSprite;
        public UILabel WinBonusTitle;
        public UILabel WinBonusValue;
        public UILabel WinBonusPremium;
        public UISprite WinBonusRPSprite;
        public UILabel TotalValue;
        public UILabel TotalPremium;
        public UILabel ScoutingBonusPremium;
        public UILabel UnderdogBonus;
        public UILabel additionalPremiumRpBasicPlayer;
        public UILabel additionalPremiumRpPremiumPlayer;
        public UILabel premiumSummaryLabel;
        public UILabel receivedPremiumPlayersListLabel;
        public Color InactiveColor;
        public bool AudioPlayNoobBonus;
        private List<float> _ratingData = new List<float>();
        private Animator _animator;
        private bool _isActive;
        /// <summary>
        /// This value comes from element 1 of the league parameters reply. It stays 0 until that
        /// reply arrives.
        /// </summary>
        private uint _robotTierRequired;

        /// <summary>
        /// The action runs after delaySeconds of scaled game time, unless OnDisable stops the
        /// coroutine first.
        /// </summary>
        private IEnumerator AnimationEndCallBack(float delaySeconds, Action a)
        {
            yield return new WaitForSeconds(delaySeconds);
            a();
        }

        private void AUDIO_GUI_Bonus_Detail_In()
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700116846), EventAction.PlaySound);
        }

        private void AUDIO_GUI_Bonus_Detail_Noob_In()
        {
        }

        private void AUDIO_GUI_Bonus_Detail_Total_In()
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700116744), EventAction.PlaySound);
        }

        /// <summary>
        /// The percentage bonus is per-player value times premium player count, capped at maxBonus
        /// only when the local player lacks premium. For example, 3 players at 5 with a cap of 10
        /// give 15, which is capped to 10, so the multiplier is 1.10 without premium and 1.15 with
        /// it. Zero players give 1.0.
        /// </summary>
        private float GetExtraBonusMultiplier(int numPremiumPlayers, bool hasPremium, int extraBonusValuePerPlayer, int maxBonus)
        {
            int num = extraBonusValuePerPlayer * numPremiumPlayers;
            if (!hasPremium)
            {
                num = Math.Min(num, maxBonus);
            }
            return (1f + (num * 0.01f));
        }

        public bool IsActive()
        {
            return this._isActive;
        }

        void IDependencyAware.OnDependenciesInjected()
        {
            this.rewardController.RewardsWidget = this;
            ServiceAnswer<uint[]> answer = new ServiceAnswer<uint[]>(delegate (uint[] result) {
                // The reply array must hold at least two elements, because only index 1 is read.
                this._robotTierRequired = result[1];
            }, new Action<ServiceBehaviour>(this.OnGetLeagueParametersFailed));
            IServiceRequest request = this.serviceFactory.Create<GetLeagueParametersRequest>().SetAnswer(answer);
            request.Execute();
            // The tier data callback replaces the rating list. Until it fires, the list is the
            // empty one created with the field.
            this.tierData.RegisterOnTierDataLoaded(new Action<List<float>, List<uint>, List<string>>(this.OnTierDataLoaded));
        }

        private void OnDisable()
        {
            // Stopping coroutines here means a hide callback still waiting when the panel is
            // disabled is dropped.
            base.StopAllCoroutines();
        }

        private void OnGetLeagueParametersFailed(ServiceBehaviour a)
        {
            RemoteLogger.LogErrorWithDefaults(a.errorBody, null, null, null);
            Utility.Console.LogError(a.errorBody);
        }

        private void OnTierDataLoaded(List<float> ratingData, List<uint> tierData, List<string> nameData)
        {
            this._ratingData = ratingData;
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
            this._isActive = false;
        }

        public void PlayHideAimations(Action a)
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700120178), EventAction.PlaySound);
            this._animator.Play(this.closingAnimationName);
            // The wait is the length of layer 0's current state, read right after the Play call.
            base.StartCoroutine(this.AnimationEndCallBack(this._animator.GetCurrentAnimatorStateInfo(0).length, a));
        }

        public void PlayShowAnimations()
        {
            // The object is activated here, and no clip is started by this method.
            base.gameObject.SetActive(true);
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700120087), EventAction.PlaySound);
            this._isActive = true;
        }

        public void SetValues(ResultType gameResult, uint totalXP, uint totalRP, uint rpCollected, uint xpCollected, uint numKillChains, uint rpFromKillChain, uint xpFromKillChain, uint rpNoobBonus, uint rpBaseCapture, uint rpWinBonus, uint numKillsPlayerOnly, float rating, bool eIsExtraBonusMatch, bool eIsRankedGame, List<string> rewardReceivedPremiumPlayers, string tierTitle, uint xpNoobBonus, GameModeType gameMode)
        {
            float num9;
            int num10;
            bool flag;
            try
            {
                string myPlayerId = ServiceLocator.GetInstance().GetUserName();
                // Premium applies only when the local user name is in the list of players who
                // received the premium reward.
                flag = rewardReceivedPremiumPlayers.Contains(myPlayerId);
                float divisor = 1f;
                // The premium factor is 1 plus the cost taken as a percentage. For example, 50
                // gives 1.5.
                float num5 = 1f + (this.premium.GetCost() * 0.01f);
                if (flag)
                {
                    // When the player has premium, the total is treated as already including that
                    // factor, so it is divided out.
                    divisor = num5;
                }
                float extraBonusMultiplier = this.GetExtraBonusMultiplier(rewardReceivedPremiumPlayers.Count, flag, this.premium.GetReferrerReward(), this.premium.GetReferredReward());
                float num7 = 1f;
                if (eIsExtraBonusMatch)
                {
                    num7 = 2f;
                }
                // The first event records the base amount after all multipliers are removed, and
                // the second records the raw total. int.Parse throws on a non-numeric tier title,
                // which sends control to the catch before any label is updated.
                AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115118), gameMode.ToString(), Mathf.RoundToInt(((float) totalXP) / ((divisor * extraBonusMultiplier) * num7)), int.Parse(tierTitle));
                AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115135), gameMode.ToString(), (int) totalXP, int.Parse(tierTitle));
                this.VictoryLabel.gameObject.SetActive(gameResult == ResultType.Win);
                this.DefeatLabel.gameObject.SetActive(gameResult == ResultType.Loss);
                this.DestroyedLabel.gameObject.SetActive(gameResult == ResultType.Destroyed);
                this.DamageValue.text = totalRP.ToString();
                this.KillValue.text = rpFromKillChain.ToString();
                float a = 0f;
                // The shown rating is capped at the rating table entry two below the required
                // tier. For example, a tier of 3 reads index 1. With no tier data or tier still 0,
                // the index is out of range and the throw skips every later label.
                if (rating > this._ratingData[((int) this._robotTierRequired) - 2])
                {
                    a = this._ratingData[((int) this._robotTierRequired) - 2];
                }
                else
                {
                    a = rating;
                }
                this.UnderdogBonus.text = GameObjectUtils.FormatCompactNumber(a);
                this.CurrentTierLabel1.text = tierTitle;
                this.TotalX2BonusPanel.SetActive(eIsExtraBonusMatch);
                this.RankedPanel.SetActive(eIsRankedGame);
                if (flag)
                {
                    // The column that does not apply to this player is drawn in the inactive
                    // colour.
                    this.StandartAccountLabel.color = this.InactiveColor;
                    this.TotalValue.color = this.InactiveColor;
                    this.RPX2BonusValue.color = this.InactiveColor;
                    this.TTX2BonusValue.color = this.InactiveColor;
                    this.additionalPremiumRpBasicPlayer.color = this.InactiveColor;
                }
                else
                {
                    this.PremiumAccountLabel.color = this.InactiveColor;
                    this.TotalPremium.color = this.InactiveColor;
                    this.RPX2BonusPremium.color = this.InactiveColor;
                    this.TTX2BonusPremium.color = this.InactiveColor;
                    this.additionalPremiumRpPremiumPlayer.color = this.InactiveColor;
                }
                // Worked example: total 300, premium factor 1.5 with the player premium, extra
                // multiplier 1.1 and a double-bonus match. The base is 300/3.3 ≈ 90.9, so the
                // labels show 91 and 136.
                num9 = ((float) totalXP) / ((divisor * extraBonusMultiplier) * num7);
                this.TotalValue.text = Mathf.RoundToInt(num9).ToString();
                this.TotalPremium.text = Mathf.RoundToInt(num9 * num5).ToString();
                // This stage leaves the referral bonus in. With the same numbers, 300/3 gives 100
                // and 150.
                num9 = ((float) totalXP) / (divisor * num7);
                this.additionalPremiumRpBasicPlayer.text = Mathf.RoundToInt(num9).ToString();
                this.additionalPremiumRpPremiumPlayer.text = Mathf.RoundToInt(num9 * num5).ToString();
                // This stage also leaves the double bonus in, giving 200 and 300 in the example.
                num9 = ((float) totalXP) / divisor;
                this.RPX2BonusValue.text = Mathf.RoundToInt(num9).ToString();
                this.RPX2BonusPremium.text = Mathf.RoundToInt(num9 * num5).ToString();
                // The caller's list itself loses the local player's name here, so only the other
                // premium players are listed.
                rewardReceivedPremiumPlayers.Remove(myPlayerId);
                StringBuilder builder = new StringBuilder();
                for (num10 = 0; num10 < rewardReceivedPremiumPlayers.Count; num10++)
                {
                    builder.Append(rewardReceivedPremiumPlayers[num10]);
                    // Separators go only between names, never after the last one.
                    if (num10 < (rewardReceivedPremiumPlayers.Count - 1))
                    {
                        builder.Append(ResourceStrings.Lookup(-700103839));
                    }
                }
                if (rewardReceivedPremiumPlayers.Count > 0)
                {
                    this.receivedPremiumPlayersListLabel.text = builder.ToString();
                }
                else
                {
                    // With no other premium players, the label shows a localized string from the
                    // string table.
                    this.receivedPremiumPlayersListLabel.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700116815));
                }
            }
            catch (Exception exception)
            {
                // Only the message is logged. Labels set before the exception keep their new text,
                // and later ones keep their old text.
                Utility.Console.Log(exception.Message);
            }
        }

        private void Start()
        {
            this._animator = base.GetComponent<Animator>();
            base.gameObject.SetActive(false);
        }
    }
}
