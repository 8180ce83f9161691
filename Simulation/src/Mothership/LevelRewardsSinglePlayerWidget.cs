/*
 * Fills the results panel shown after a single player match, with the total split into standard
 * and premium columns. After injection, it registers as the reward controller's single player
 * widget. SetValues always shows the victory label and the ranked panel, then derives base totals
 * by removing the premium factor and the double-bonus factor. PlayShowAnimations and
 * PlayHideAimations drive the legacy Animation component cached in Start. The hide path calls its
 * action once the closing clip's length has passed. Start deactivates the object, so the panel
 * stays hidden until it is shown.
 */
namespace Mothership
{
    using Fabric;
    using Svelto.IoC;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public sealed class LevelRewardsSinglePlayerWidget : MonoBehaviour, IDependencyAware, IResultPanel
    {
        [Inject]
        internal IRewardController rewardController { private get; set; }

        [Inject]
        internal IPremiumAccount premium { private get; set; }

        public string openingAnimationName;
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
        public UILabel KillValue;
        public UILabel CurrentTierLabel1;
        public UILabel TotalValue;
        public UILabel TotalPremium;
        public Color InactiveColor;
        public bool AudioPlayNoobBonus;
        /// <summary>
        /// This component is set only in Start, so both play methods need Start to have run.
        /// </summary>
        private Animation _animation;
        private bool _isActive;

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

        public bool IsActive()
        {
            return this._isActive;
        }

        void IDependencyAware.OnDependenciesInjected()
        {
            this.rewardController.SinglePlayerWidget = this;
        }

        private void OnDisable()
        {
            base.StopAllCoroutines();
        }

        public void Hide()
        {
            base.gameObject.SetActive(false);
            this._isActive = false;
        }

        public void PlayHideAimations(Action a)
        {
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700120178), EventAction.PlaySound);
            this._animation.Play(this.closingAnimationName);
            // The wait is the closing clip's full length, so the action fires about when the clip
            // ends, unless the object is disabled first.
            float delaySeconds = this._animation[this.closingAnimationName].length;
            base.StartCoroutine(this.AnimationEndCallBack(delaySeconds, a));
        }

        public void PlayShowAnimations()
        {
            // Activation comes first so the Animation component can play the opening clip on an
            // active object.
            base.gameObject.SetActive(true);
            EventManager.Instance.PostEvent(ResourceStrings.Lookup(-700120087), EventAction.PlaySound);
            this._animation.Play(this.openingAnimationName);
            this._isActive = true;
        }

        public void SetValues(ResultType gameResult, uint totalXP, uint totalRP, uint rpCollected, uint xpCollected, uint numKillChains, uint rpFromKillChain, uint xpFromKillChain, uint rpNoobBonus, uint rpBaseCapture, uint rpWinBonus, uint numKillsPlayerOnly, float rating, bool eIsExtraBonusMatch, bool eIsRankedGame, List<string> rewardReceivedPremiumPlayers, string tierTitle, uint xpNoobBonus, GameModeType gameMode)
        {
            try
            {
                string myPlayerId = ServiceLocator.GetInstance().GetUserName();
                // Premium applies only when the local user name appears in the premium reward
                // list.
                bool flag = rewardReceivedPremiumPlayers.Contains(myPlayerId);
                float divisor = 1f;
                // The premium factor is 1 plus the cost as a percentage, and it is used as the
                // divisor only for a premium player.
                float num2 = 1f + (this.premium.GetCost() * 0.01f);
                if (flag)
                {
                    divisor = num2;
                }
                float num3 = 1f;
                if (eIsExtraBonusMatch)
                {
                    num3 = 2f;
                }
                // int.Parse throws on a non-numeric tier title, which jumps to the catch before
                // any label changes.
                AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115118), gameMode.ToString(), Mathf.RoundToInt(((float) totalXP) / (divisor * num3)), int.Parse(tierTitle));
                AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115135), gameMode.ToString(), (int) totalXP, int.Parse(tierTitle));
                // The outcome labels are fixed here and do not depend on gameResult.
                this.VictoryLabel.gameObject.SetActive(true);
                this.DefeatLabel.gameObject.SetActive(false);
                this.DestroyedLabel.gameObject.SetActive(false);
                this.KillValue.text = rpFromKillChain.ToString();
                this.CurrentTierLabel1.text = tierTitle;
                this.TotalX2BonusPanel.SetActive(eIsExtraBonusMatch);
                this.RankedPanel.SetActive(true);
                if (flag)
                {
                    // The inactive colour marks the column that does not match the player's
                    // account.
                    this.StandartAccountLabel.color = this.InactiveColor;
                    this.TotalValue.color = this.InactiveColor;
                    this.RPX2BonusValue.color = this.InactiveColor;
                    this.TTX2BonusValue.color = this.InactiveColor;
                }
                else
                {
                    this.PremiumAccountLabel.color = this.InactiveColor;
                    this.TotalPremium.color = this.InactiveColor;
                    this.RPX2BonusPremium.color = this.InactiveColor;
                    this.TTX2BonusPremium.color = this.InactiveColor;
                }
                // Worked example: total 300, premium factor 1.5 with the player premium, and a
                // double-bonus match. The base is 300/3 = 100, so the labels show 100 and 150. A
                // non-premium player with the same total would see 150 and 225.
                float f = ((float) totalXP) / (divisor * num3);
                this.TotalValue.text = Mathf.RoundToInt(f).ToString();
                this.TotalPremium.text = Mathf.RoundToInt(f * num2).ToString();
                // This stage keeps the double bonus. With the example numbers, 300/1.5 gives 200
                // and 300.
                f = ((float) totalXP) / divisor;
                this.RPX2BonusValue.text = Mathf.RoundToInt(f).ToString();
                this.RPX2BonusPremium.text = Mathf.RoundToInt(f * num2).ToString();
            }
            catch (Exception exception)
            {
                // Only the message is logged. Labels already written keep their new text.
                Utility.Console.Log(exception.Message);
            }
        }

        private void Start()
        {
            // The legacy Animation is cached before the object deactivates itself, so the panel
            // starts hidden.
            this._animation = base.GetComponent<Animation>();
            base.gameObject.SetActive(false);
        }
    }
}
