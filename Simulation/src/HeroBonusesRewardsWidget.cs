/*
 * Shows reward values in a regular and a premium column, drawing the column that matches the
 * player's premium state in ActiveColor and the other in InactiveColor. The injected
 * RewardsController receives the widget through RegisterView once injection completes, then feeds
 * it SetValues, which only caches texts. Show applies the cache and plays the opening clip. Hide
 * and ShowNextValues set flags and either jump the running clip to its end or start the closing
 * clip. Coroutines that wait one clip length read those flags to close, to reopen with fresh
 * values, or to deactivate and raise onHide.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;

public class HeroBonusesRewardsWidget : MonoBehaviour, IDependencyAware
{
    public UILabel nonPremiumStandAloneRpLabel;
    public UILabel premiumStandAloneRpLabel;
    public UILabel nonPremiumTpLabel;
    public UILabel premiumTpLabel;
    public UILabel tierLabel;
    public UILabel nonPremiumRpLabel;
    public UILabel premiumRpLabel;
    public UILabel otherPremiumPlayersLabel;
    public UILabel otherPremiumPlayersLabelDefault;
    public UILabel nonPremiumHeaderLabel;
    public UILabel premiumHeaderLabel;

    public string openingAnimationName = "HeroBonusesRewardTabTransitionOpen";
    public string closingAnimationName = "HeroBonusesRewardTabTransitionClose";
    public Color InactiveColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    public Color ActiveColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// The empty delegate lets onHide be raised without a null check when nobody subscribes.
    /// </summary>
    public event Action onHide = delegate {};

    Animation _animation;
    string _nonPremiumStandAloneRpLabelText;
    string _premiumStandAloneRpLabelText;
    string _tierLabelText;
    string _nonPremiumRpLabelText;
    string _premiumRpLabelText;
    string _otherPremiumPlayersLabelText;

    /// <summary>
    /// Set by ShowNextValues: the closing coroutine then refreshes the labels, reopens the panel
    /// and clears it.
    /// </summary>
    bool _displayNextValues;
    /// <summary>
    /// Set by Hide: the coroutines then close the panel, deactivate it and raise onHide.
    /// </summary>
    bool _hideFlag;
    bool _isPremium;

    #region IDependencyAware implementation

    void IDependencyAware.OnDependenciesInjected()
    {
        levelRewardsController.RegisterView(this);
    }

    #endregion

    #region Injected Dependencies

    RewardsController _levelRewardsController;
    [Inject]
    internal RewardsController levelRewardsController
    {
        private get { return _levelRewardsController; }
        set { _levelRewardsController = value; }
    }

    #endregion

    private void OnDestroy ()
    {
        levelRewardsController = null;
    }

    public void Hide()
    {
        _displayNextValues = false;
        _hideFlag = true;
        if(_animation.IsPlaying(closingAnimationName))
        {
            // Jumps the clip to its last frame; the coroutine started with it still waits the full
            // clip length before reading _hideFlag.
            _animation[closingAnimationName].time = _animation[closingAnimationName].length;
            return;
        }
        if(_animation.IsPlaying(openingAnimationName))
        {
            // When the opening clip's coroutine ends, it sees _hideFlag and plays the closing
            // clip, whose coroutine deactivates the panel.
            _animation[openingAnimationName].time = _animation[openingAnimationName].length;
            return;
        }
        PlayHideAnimation();
    }

    public void Show()
    {
        _hideFlag = false;
        gameObject.SetActive(true);
        // _animation is only fetched here, so Show must run before Hide or ShowNextValues.
        _animation = GetComponent<Animation>();
        UpdateWidgets();
        PlayShowAnimation();
    }

    public void ShowNextValues()
    {
        _displayNextValues = true;
        // Trace: during opening, the clip jumps to its end; the opening coroutine then plays the
        // closing clip, and the closing coroutine refreshes the labels and reopens.
        if(_animation.IsPlaying(openingAnimationName))
        {
            _animation[openingAnimationName].time = _animation[openingAnimationName].length;
            return;
        }
        if(_animation.IsPlaying(closingAnimationName))
        {
            _animation[closingAnimationName].time = _animation[closingAnimationName].length;
            return;
        }
        PlayHideAnimation();
    }

    void PlayHideAnimation()
    {
        Fabric.EventManager.Instance.PostEvent("PanelStatsRemove", Fabric.EventAction.PlaySound);
        _animation.Play(closingAnimationName);
        // Waits one clip length; WaitForSeconds uses scaled time.
        StartCoroutine(WaitForHideAnimationEnd(_animation[closingAnimationName].length));
    }

    void PlayShowAnimation()
    {
        Fabric.EventManager.Instance.PostEvent("PanelStatsAdd", Fabric.EventAction.PlaySound);
        _animation.Play(openingAnimationName);
        StartCoroutine(WaitForShowAnimationEnd(_animation[openingAnimationName].length));
    }

    void UpdateWidgets()
    {
        // Premium players see the premium column active and the regular one greyed; everyone else
        // sees the reverse.
        if (_isPremium)
        {
            nonPremiumStandAloneRpLabel.color = InactiveColor;
            nonPremiumTpLabel.color = InactiveColor;
            nonPremiumRpLabel.color = InactiveColor;
            nonPremiumHeaderLabel.color = InactiveColor;

            premiumStandAloneRpLabel.color = ActiveColor;
            premiumTpLabel.color = ActiveColor;
            premiumRpLabel.color = ActiveColor;
            premiumHeaderLabel.color = ActiveColor;
        }
        else
        {
            nonPremiumStandAloneRpLabel.color = ActiveColor;
            nonPremiumTpLabel.color = ActiveColor;
            nonPremiumRpLabel.color = ActiveColor;
            nonPremiumHeaderLabel.color = ActiveColor;

            premiumStandAloneRpLabel.color = InactiveColor;
            premiumTpLabel.color = InactiveColor;
            premiumRpLabel.color = InactiveColor;
            premiumHeaderLabel.color = InactiveColor;
        }

        nonPremiumStandAloneRpLabel.text = _nonPremiumStandAloneRpLabelText;
        premiumStandAloneRpLabel.text = _premiumStandAloneRpLabelText;
        tierLabel.text = _tierLabelText;
        nonPremiumRpLabel.text = _nonPremiumRpLabelText;
        premiumRpLabel.text = _premiumRpLabelText;
        otherPremiumPlayersLabel.text = _otherPremiumPlayersLabelText;
    }

    /// <summary>
    /// Only caches strings; the labels change when Show or the closing coroutine calls
    /// UpdateWidgets.
    /// </summary>
    public void SetValues(uint standAloneRp, uint standAlonePremiumRp, uint rp, uint premiumRp, List<string> otherPremiumPlayers, bool isPremium)
    {
        _isPremium = isPremium;

        _nonPremiumStandAloneRpLabelText = standAloneRp.ToString();
        _premiumStandAloneRpLabelText = standAlonePremiumRp.ToString();
        _nonPremiumRpLabelText = rp.ToString();
        _premiumRpLabelText = premiumRp.ToString();
        // Example: names A, B and C give "A, B, C"; an empty list takes the default label's
        // current text.
        if(otherPremiumPlayers.Count > 0)
        {
            _otherPremiumPlayersLabelText = string.Empty;
            for (int i = 0; i < otherPremiumPlayers.Count; i++)
            {
                _otherPremiumPlayersLabelText += otherPremiumPlayers[i];
                if (i < otherPremiumPlayers.Count - 1)
                {
                    _otherPremiumPlayersLabelText += ", ";
                }
            }
        }
        else
        {
            _otherPremiumPlayersLabelText = otherPremiumPlayersLabelDefault.text;
        }
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    IEnumerator WaitForHideAnimationEnd(float waitTime)
    {
        Utility.Console.Log("Wait for hide animation end=" + waitTime);

        yield return new WaitForSeconds(waitTime);
        if(_displayNextValues)
        {
            UpdateWidgets();
            PlayShowAnimation();
        }
        // Cleared so the reopened panel's show coroutine does not close it again.
        _displayNextValues = false;
        if(_hideFlag)
        {
            gameObject.SetActive(false);
            onHide();
        }
    }

    IEnumerator WaitForShowAnimationEnd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // A request made while the panel is opening is carried out once opening ends.
        if(_displayNextValues || _hideFlag)
        {
            PlayHideAnimation();
        }
    }
}
