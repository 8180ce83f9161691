/*
 * Shows the end-of-match rewards table: injection registers the widget with the rewards
 * controller, requests league parameters to learn a tier value, and subscribes to tier rating
 * data. SetValues then fills the labels from match statistics and divides the final reward back
 * out into the amounts before premium, extra premium and double-XP multipliers, greying out the
 * column that does not apply to the local player. PlayShowAnimations and PlayHideAimations open
 * and close the table, the latter calling back after the closing clip. SetValues reads both values
 * loaded during injection, so it depends on both answers having arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Fabric;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

public sealed class LevelRewardsWidget : MonoBehaviour, IDependencyAware, IResultPanel
{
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

	public UILabel DefendingValue;

	public UILabel ProtectionValue;

	public UILabel KillValue;

	public UILabel AssistValue;

	public UILabel ScoutValue;

	public UILabel BaseCaptureValue;

	public UILabel CurrentTierLabel1;

	public UILabel CurrentTierLabel2;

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

	public UILabel TechPointsValue;

	public UILabel TechPointsPremium;

	public GameObject ScoutingBonusPanel;

	public UILabel ScoutingBonusValue;

	public UILabel ScoutingBonusPremium;

	public GameObject DefendTheBaseBonusPanel;

	public UILabel DefendTheBaseBonusValue;

	public UILabel DefendTheBaseBonusPremium;

	public GameObject AssistBonusPanel;

	public UILabel AssistBonusValue;

	public UILabel AssistBonusPremium;

	public GameObject ProtectTeamMateBonusPanel;

	public UILabel ProtectTeamMateBonusValue;

	public UILabel ProtectTeamMatePremium;

	public UILabel UnderdogBonus;

	public UILabel additionalPremiumRpBasicPlayer;

	public UILabel additionalPremiumRpPremiumPlayer;

	public UILabel premiumSummaryLabel;

	public UILabel receivedPremiumPlayersListLabel;

	public UILabel healCpuBonusLabel;

	public UILabel healAssistBonusLabel;

	public UILabel spotBonusLabel;

	public UILabel BaseCaptureTitle;

	public UILabel ProtoniumDestroyedTitle;

	public Color InactiveColor;

	public bool AudioPlayNoobBonus;

	private Animation _animation;

	private bool _isActive;

	/// <summary>
	/// Set from element 1 of the league parameters response; SetValues uses it minus 2 as an index
	/// into _ratingData.
	/// </summary>
	private uint _robotTierRequired;

	private RewardsController _rewardController;

	private BonusModifierService _premium;

	private IServiceRequestFactory _serviceFactory;

	private ITierData _tierData;

	public string openingAnimationName;

	public string closingAnimationName;

	/// <summary>
	/// Empty until tier data loads, then replaced wholesale by the ratings list from
	/// OnTierDataLoaded.
	/// </summary>
	private List<float> _ratingData;

	[Inject]
	internal RewardsController rewardController
	{
		private get
		{
			return this._rewardController;
		}
		set
		{
			this._rewardController = value;
		}
	}

	[Inject]
	internal BonusModifierService premium
	{
		private get
		{
			return this._premium;
		}
		set
		{
			this._premium = value;
		}
	}

	[Inject]
	public IServiceRequestFactory serviceFactory
	{
		private get
		{
			return this._serviceFactory;
		}
		set
		{
			this._serviceFactory = value;
		}
	}

	[Inject]
	public ITierData tierData
	{
		private get
		{
			return this._tierData;
		}
		set
		{
			this._tierData = value;
		}
	}

	public LevelRewardsWidget()
	{
		this.openingAnimationName = string.Empty;
		this.closingAnimationName = string.Empty;
		this._ratingData = new List<float>();
	}

	/// <summary>
	/// The request is asynchronous: _robotTierRequired stays zero until the answer arrives, and a
	/// failure only logs.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		this.rewardController.injectedLevelRewardsWidget = this;
		ServiceAnswer<uint[]> serviceAnswer = new ServiceAnswer<uint[]>(delegate(uint[] response)
		{
			this._robotTierRequired = response[1];
		}, OnGetLeagueParametersFailed);
		IServiceRequest serviceRequest = this.serviceFactory.Create<GetLeagueParametersRequest>().SetAnswer(serviceAnswer);
		serviceRequest.Execute();
		this.tierData.RegisterOnTierDataLoaded(OnTierDataLoaded);
	}

	/// <summary>
	/// Keeps only the ratings list; divisions and labels are ignored.
	/// </summary>
	private void OnTierDataLoaded(List<float> ratings, List<uint> divisions, List<string> labels)
	{
		this._ratingData = ratings;
	}

	private void OnGetLeagueParametersFailed(ServiceBehaviour r)
	{
		RemoteLogger.LogErrorWithDefaults(r.errorBody, null, null, null);
		Utility.Console.LogError(r.errorBody);
	}

	/// <summary>
	/// Hides the widget after caching the Animation found on itself or a child.
	/// </summary>
	private void Start()
	{
		this._animation = base.GetComponentInChildren<Animation>();
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops a pending closing wait, so its callback is dropped if the widget is disabled first.
	/// </summary>
	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	public bool IsActive()
	{
		return this._isActive;
	}

	/// <summary>
	/// Takes no completion callback; the opening clip just plays.
	/// </summary>
	public void PlayShowAnimations()
	{
		base.gameObject.SetActive(true);
		EventManager.Instance.PostEvent("AUDIO_GUI_LU_Rewards_Table_In");
		this._animation.Play(this.openingAnimationName);
		this._isActive = true;
	}

	/// <summary>
	/// The callback fires after the closing clip's length; this method does not hide the widget,
	/// which is left to Hide.
	/// </summary>
	public void PlayHideAimations(Action callbackOnAnimationFinished)
	{
		EventManager.Instance.PostEvent("AUDIO_GUI_LU_Rewards_Table_Out");
		this._animation.Play(this.closingAnimationName);
		base.StartCoroutine(this.AnimationEndCallBack(this._animation[this.closingAnimationName].length, callbackOnAnimationFinished));
	}

	private IEnumerator AnimationEndCallBack(float _waitTime, Action _callbackOnCompleted)
	{
		yield return new WaitForSeconds(_waitTime);
		_callbackOnCompleted();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
		this._isActive = false;
	}

	/// <summary>
	/// base_reward arrives with all multipliers applied and is divided back out. Example: premium
	/// cost 50 gives a 1.5 premium factor, a premium local player among two premium players with
	/// ratio 10 gives 1.2 extra, double XP gives 2; with base_reward 360, TotalValue shows 360/3.6
	/// = 100 and TotalPremium 150, the additional row 360/3.0 = 120 and 180, and the double row
	/// 360/1.5 = 240 and 360.
	/// </summary>
	public void SetValues(ResultType result, uint base_reward, uint damage_done, uint healCpuBonus, uint defending, uint protection, uint kill, uint assist, uint healAssistBonus, uint scout, uint spotBonus, uint captureBase, float underdogBonusRating, bool isDoubleXp, bool isRanked, List<string> premiumPlayerNames, string rankName, uint protoniumDestroyed, GameModeType gameModeType)
	{
		try
		{
			string data = ServiceLocator.GetInstance().GetUserName();
			// Whether the local player's name is in the premium list decides both the divisor and
			// which column is greyed.
			bool flag = premiumPlayerNames.Contains(data);
			float num = 1f;
			// GetCost is read as a percentage: 50 becomes a factor of 1.5.
			float num2 = 1f + this.premium.GetCost() * 0.01f;
			if (flag)
			{
				num = num2;
			}
			float extraBonusMultiplier = this.GetExtraBonusMultiplier(premiumPlayerNames.Count, flag, this.premium.GetReferrerReward(), this.premium.GetReferredReward());
			float num3 = 1f;
			if (isDoubleXp)
			{
				num3 = 2f;
			}
			// The first tracked amount is the reward before all multipliers, the second the raw
			// reward; if rankName is not an integer, int.Parse throws and control jumps to the
			// catch.
			AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115118), gameModeType.ToString(), Mathf.RoundToInt((float)base_reward / (num * extraBonusMultiplier * num3)), int.Parse(rankName));
			AnalyticsTracker.TrackScaledAmount(ResourceStrings.Lookup(-700115135), gameModeType.ToString(), (int)base_reward, int.Parse(rankName));
			this.VictoryLabel.gameObject.SetActive(result == ResultType.Win);
			this.DefeatLabel.gameObject.SetActive(result == ResultType.Loss);
			this.DestroyedLabel.gameObject.SetActive(result == ResultType.Destroyed);
			this.DamageValue.text = damage_done.ToString();
			this.DefendingValue.text = defending.ToString();
			this.ProtectionValue.text = protection.ToString();
			this.KillValue.text = kill.ToString();
			this.AssistValue.text = assist.ToString();
			this.ScoutValue.text = scout.ToString();
			this.spotBonusLabel.text = spotBonus.ToString();
			// Ranked or default modes reuse the base-capture value label to show protonium
			// destroyed.
			if (GameModeChecks.IsRankedOrDefault(gameModeType))
			{
				this.BaseCaptureTitle.gameObject.SetActive(false);
				this.ProtoniumDestroyedTitle.gameObject.SetActive(true);
				this.BaseCaptureValue.text = protoniumDestroyed.ToString();
			}
			else
			{
				this.BaseCaptureTitle.gameObject.SetActive(true);
				this.ProtoniumDestroyedTitle.gameObject.SetActive(false);
				this.BaseCaptureValue.text = captureBase.ToString();
			}
			this.healAssistBonusLabel.text = healAssistBonus.ToString();
			this.healCpuBonusLabel.text = healCpuBonus.ToString();
			// Caps the underdog rating at the rating stored for _robotTierRequired - 2, so a value
			// of 5 reads _ratingData[3]; smaller ratings pass through unchanged.
			float num4 = (!(underdogBonusRating > this._ratingData[(int)(this._robotTierRequired - 2)])) ? underdogBonusRating : this._ratingData[(int)(this._robotTierRequired - 2)];
			this.UnderdogBonus.text = GameObjectUtils.FormatCompactNumber(num4);
			this.CurrentTierLabel1.text = rankName;
			this.CurrentTierLabel2.text = rankName;
			this.TotalX2BonusPanel.SetActive(isDoubleXp);
			this.RankedPanel.SetActive(isRanked);
			// Greys the column for the account type the player does not have; colours are only set
			// to InactiveColor here and are not restored in this class.
			if (flag)
			{
				this.StandartAccountLabel.color = this.InactiveColor;
				this.TotalValue.color = this.InactiveColor;
				this.TechPointsValue.color = this.InactiveColor;
				this.RPX2BonusValue.color = this.InactiveColor;
				this.TTX2BonusValue.color = this.InactiveColor;
				this.additionalPremiumRpBasicPlayer.color = this.InactiveColor;
			}
			else
			{
				this.PremiumAccountLabel.color = this.InactiveColor;
				this.TotalPremium.color = this.InactiveColor;
				this.TechPointsPremium.color = this.InactiveColor;
				this.RPX2BonusPremium.color = this.InactiveColor;
				this.TTX2BonusPremium.color = this.InactiveColor;
				this.additionalPremiumRpPremiumPlayer.color = this.InactiveColor;
			}
			float num5 = (float)base_reward / (num * extraBonusMultiplier * num3);
			this.TotalValue.text = Mathf.RoundToInt(num5).ToString();
			this.TotalPremium.text = Mathf.RoundToInt(num5 * num2).ToString();
			num5 = (float)base_reward / (num * num3);
			this.additionalPremiumRpBasicPlayer.text = Mathf.RoundToInt(num5).ToString();
			this.additionalPremiumRpPremiumPlayer.text = Mathf.RoundToInt(num5 * num2).ToString();
			num5 = (float)base_reward / num;
			this.RPX2BonusValue.text = Mathf.RoundToInt(num5).ToString();
			this.RPX2BonusPremium.text = Mathf.RoundToInt(num5 * num2).ToString();
			// Removes the local player's name from the caller's own list, so the list passed in is
			// changed; the remaining names are joined with commas.
			premiumPlayerNames.Remove(data);
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < premiumPlayerNames.Count; i++)
			{
				stringBuilder.Append(premiumPlayerNames[i]);
				if (i < premiumPlayerNames.Count - 1)
				{
					stringBuilder.Append(", ");
				}
			}
			if (premiumPlayerNames.Count > 0)
			{
				this.receivedPremiumPlayersListLabel.text = stringBuilder.ToString();
			}
			else
			{
				this.receivedPremiumPlayersListLabel.text = StringTableBase<StringTable>.Instance.GetString("LU_PREMIUM_ACCOUNT_MISSING");
			}
		}
		catch (Exception ex)
		{
			// Any exception stops the remaining label updates and only logs its message, leaving
			// labels set so far in place.
			Utility.Console.Log(ex.Message);
		}
	}

	/// <summary>
	/// The extra bonus is ratio times premium player count, in percent, capped at
	/// premiumMaxExtraBonus only when the local player lacks premium. Example: ratio 10 and three
	/// players give 30; without premium and a max of 20 it becomes 20, so the result is 1.2.
	/// </summary>
	private float GetExtraBonusMultiplier(int premiumListCount, bool localPlayerHasPremium, int premiumExtraBonusRatio, int premiumMaxExtraBonus)
	{
		int num = premiumExtraBonusRatio * premiumListCount;
		if (!localPlayerHasPremium)
		{
			num = Math.Min(num, premiumMaxExtraBonus);
		}
		return 1f + (float)num * 0.01f;
	}

	/// <summary>
	/// Audio hooks that post events named like the method; the noob variant posts nothing.
	/// </summary>
	private void AUDIO_GUI_Bonus_Detail_In()
	{
		EventManager.Instance.PostEvent("AUDIO_GUI_Bonus_Detail_In");
	}

	private void AUDIO_GUI_Bonus_Detail_Noob_In()
	{
	}

	private void AUDIO_GUI_Bonus_Detail_Total_In()
	{
		EventManager.Instance.PostEvent("AUDIO_GUI_Bonus_Detail_Total_In");
	}
}
