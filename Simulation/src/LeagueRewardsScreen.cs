/*
 * Drives the post-match league screen: a presenter receives this component through SetScreen once
 * injection finishes, then calls its Play methods one after another, each taking a callback. Every
 * Play method starts a clip on the shared Animation or on a star, posts an audio event, and starts
 * a coroutine that waits the clip's length before clearing _animationPlaying and invoking the
 * callback, so the presenter chains its steps from those callbacks. League panels and name labels
 * share one index space, and stars are built one per position slot in Start. Disabling the object
 * stops all pending waits, so their callbacks never run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

public sealed class LeagueRewardsScreen : MonoBehaviour, IDependencyAware
{
	/// <summary>
	/// Picked by the caller to choose the colour and localised text that SetTrendText puts on
	/// eloChangeLabel.
	/// </summary>
	public enum LeagueRankTextHint
	{
		HintNoChange = 0,
		HintRankIncreasing = 1,
		HintRankIncreasingRankUp = 2,
		HintRankDecreasing = 3,
		HintRankDecreasingRankDown = 4,
	}

	/// <summary>
	/// Chooses which fanfare or finish audio event the entry and exit animations post; the clip
	/// played is the same for all three values.
	/// </summary>
	public enum LeagueAnimationType
	{
		LeagueAnimationTypePositive = 0,
		LeagueAnimationTypeNegative = 1,
		LeagueAnimationTypeNoChange = 2,
	}

	public UILabel DebugPrevStars;

	public UILabel DebugPrevLeague;

	public UILabel DebugNextStars;

	public UILabel DebugNextLeague;

	public UILabel DebugELODelta;

	public UILabel eloChangeLabel;

	public Animation eloTrendAnimation;

	public string enterAnimationName;

	public string exitAnimationName;

	public string previousLeagueAppearAnim;

	public string previousLeagueDisappearGoodAnim;

	public string previousLeagueDisappearBadAnim;

	public string nextLeagueAppearGoodAnim;

	public string nextLeagueAppearBadAnim;

	public string nextLeagueDisappearAnim;

	public string eloTrendAnimationLargeDecrease;

	public string eloTrendAnimationLargeIncrease;

	public string eloTrendAnimationDecrease;

	public string eloTrendAnimationNeutral;

	public string eloTrendAnimationIncrease;

	public GameObject[] leagueNameLabels;

	public GameObject[] panelsLeagues;

	public GameObject[] panelsStarPositions;

	/// <summary>
	/// Half-width of the dead zone around zero in showTrend; trends inside it play no clip and call
	/// back at once.
	/// </summary>
	public float noAnimationThreshold;

	public Color eloDownTextColour;

	public Color eloUpTextColour;

	public Color eloNoChangeTextColour;

	private Animation _animation;

	private bool _isActive;

	private bool _animationPlaying;

	/// <summary>
	/// One star per entry of panelsStarPositions, in the same order, filled by CreateStars; the
	/// index passed to PlayStarAnimation selects from this list.
	/// </summary>
	private List<LeagueRewardStar> dynamicStars;

	private LeagueRewardsPresenter _rewardController;

	private IGameObjectFactory _gameObjectFactory;

	[Inject]
	internal LeagueRewardsPresenter rewardController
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
	internal IGameObjectFactory gameObjectFactory
	{
		get
		{
			return this._gameObjectFactory;
		}
		set
		{
			this._gameObjectFactory = value;
		}
	}

	/// <summary>
	/// Clip names start as empty strings and the threshold as 0.01 until the inspector sets them.
	/// </summary>
	public LeagueRewardsScreen()
	{
		this.enterAnimationName = string.Empty;
		this.exitAnimationName = string.Empty;
		this.previousLeagueAppearAnim = string.Empty;
		this.previousLeagueDisappearGoodAnim = string.Empty;
		this.previousLeagueDisappearBadAnim = string.Empty;
		this.nextLeagueAppearGoodAnim = string.Empty;
		this.nextLeagueAppearBadAnim = string.Empty;
		this.nextLeagueDisappearAnim = string.Empty;
		this.eloTrendAnimationLargeDecrease = string.Empty;
		this.eloTrendAnimationLargeIncrease = string.Empty;
		this.eloTrendAnimationDecrease = string.Empty;
		this.eloTrendAnimationNeutral = string.Empty;
		this.eloTrendAnimationIncrease = string.Empty;
		this.noAnimationThreshold = 0.01f;
		this.dynamicStars = new List<LeagueRewardStar>();
	}

	/// <summary>
	/// Hands this screen to the presenter once injection finishes, so the presenter can drive it.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		this.rewardController.SetScreen(this);
	}

	/// <summary>
	/// Caches the Animation and builds the stars, then hides the screen until PlayEntryAnimation
	/// shows it; the factory must already be injected by this point.
	/// </summary>
	private void Start()
	{
		this._animation = base.GetComponent<Animation>();
		this.CreateStars();
		base.gameObject.SetActive(false);
		this.eloChangeLabel.text = string.Empty;
	}

	/// <summary>
	/// Stops pending wait coroutines, so a callback whose clip was still running is dropped when
	/// the screen is hidden.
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
	/// With the 0.01 threshold, a trend of -0.3 plays the decrease clip and red event and calls
	/// back after the clip length; a trend of 0.005 plays nothing and calls back immediately, on
	/// the caller's stack.
	/// </summary>
	public void showTrend(float trend, Action actionToCallOnFinished)
	{
		float num = 0f;
		if (trend < 0f - this.noAnimationThreshold)
		{
			num = this.eloTrendAnimation[this.eloTrendAnimationDecrease].length;
			this.eloTrendAnimation.Play(this.eloTrendAnimationDecrease);
			EventManager.Instance.PostEvent("EVT_GUI_LP_ELO_RED");
		}
		else if (trend > this.noAnimationThreshold)
		{
			num = this.eloTrendAnimation[this.eloTrendAnimationIncrease].length;
			this.eloTrendAnimation.Play(this.eloTrendAnimationIncrease);
			EventManager.Instance.PostEvent("EVT_GUI_LP_ELO_GREEN");
		}
		// A zero-length clip also takes the immediate branch, so no coroutine is started for it.
		if (num > 0f)
		{
			base.StartCoroutine(this.WaitForAnyAnimToFinish(num, actionToCallOnFinished));
		}
		else
		{
			actionToCallOnFinished();
		}
	}

	/// <summary>
	/// Sets both colour and text; a value outside the five hints leaves the label unchanged.
	/// </summary>
	public void SetTrendText(LeagueRankTextHint hint)
	{
		LeagueRankTextHint leagueRankTextHint = hint;
		switch (leagueRankTextHint)
		{
		case LeagueRankTextHint.HintNoChange:
			this.eloChangeLabel.color = this.eloNoChangeTextColour;
			this.eloChangeLabel.text = StringTableBase<StringTable>.Instance.GetString("LP_LABEL_LEAGUE_POINTS_NOCHANGEBUT");
			break;
		case LeagueRankTextHint.HintRankIncreasing:
			this.eloChangeLabel.color = this.eloUpTextColour;
			this.eloChangeLabel.text = StringTableBase<StringTable>.Instance.GetString("LP_LABEL_LEAGUE_POINTS_RANKUP");
			break;
		case LeagueRankTextHint.HintRankDecreasing:
			this.eloChangeLabel.color = this.eloDownTextColour;
			this.eloChangeLabel.text = StringTableBase<StringTable>.Instance.GetString("LP_LABEL_LEAGUE_POINTS_RANKDOWN");
			break;
		case LeagueRankTextHint.HintRankIncreasingRankUp:
			this.eloChangeLabel.color = this.eloUpTextColour;
			this.eloChangeLabel.text = StringTableBase<StringTable>.Instance.GetString("LP_LABEL_LEAGUE_POINTS_STARRANKUP");
			break;
		case LeagueRankTextHint.HintRankDecreasingRankDown:
			this.eloChangeLabel.color = this.eloDownTextColour;
			this.eloChangeLabel.text = StringTableBase<StringTable>.Instance.GetString("LP_LABEL_LEAGUE_POINTS_STARRANKDOWN");
			break;
		}
	}

	/// <summary>
	/// Builds a UI_Star for each position, initialises it and parents it under that slot, keeping
	/// list order equal to slot order.
	/// </summary>
	private void CreateStars()
	{
		for (int i = 0; i < this.panelsStarPositions.Length; i++)
		{
			GameObject gameObject = gameObjectFactory.Build("UI_Star");
			LeagueRewardStar component = gameObject.GetComponent<LeagueRewardStar>();
			component.Initialise();
			gameObject.transform.parent = this.panelsStarPositions[i].transform;
			gameObject.SetActive(true);
			this.dynamicStars.Add(component);
		}
	}

	/// <summary>
	/// Activates the object before playing, since a coroutine cannot start on an inactive object;
	/// _isActive turns true right away, not when the clip ends.
	/// </summary>
	public void PlayEntryAnimation(LeagueAnimationType positiveOrNegativeAnimation, Action completionCallback)
	{
		base.gameObject.SetActive(true);
		LeagueAnimationType type = positiveOrNegativeAnimation;
		switch (type)
		{
		case LeagueAnimationType.LeagueAnimationTypePositive:
			EventManager.Instance.PostEvent("EVT_FANFARE_GREEN");
			break;
		case LeagueAnimationType.LeagueAnimationTypeNegative:
			EventManager.Instance.PostEvent("EVT_FANFARE_RED");
			break;
		case LeagueAnimationType.LeagueAnimationTypeNoChange:
			EventManager.Instance.PostEvent("EVT_FANFARE_GREY");
			break;
		}
		this._animationPlaying = true;
		this._animation.Play(this.enterAnimationName);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this._animation[this.enterAnimationName].length, completionCallback));
		this._isActive = true;
	}

	/// <summary>
	/// Posts the award event, the loss event, or a third event for any other star animation type,
	/// then waits the star's own reported wait time rather than a clip length. index must lie
	/// between 0 and the star count minus one.
	/// </summary>
	public void PlayStarAnimation(int index, Action completionCallback, LeagueRewardStar.StarAnimationType anim)
	{
		this._animationPlaying = true;
		if (anim == LeagueRewardStar.StarAnimationType.Awarded)
		{
			EventManager.Instance.PostEvent("EVT_GUI_LP_AWARD");
		}
		else if (anim == LeagueRewardStar.StarAnimationType.Lost)
		{
			EventManager.Instance.PostEvent("EVT_GUI_LP_LOSS");
		}
		else
		{
			EventManager.Instance.PostEvent("EVT_GUI_LP_SAFE");
		}
		this.dynamicStars[index].PlayStarAnimation(anim);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this.dynamicStars[index].GetStarAnimationWaitTime(anim), completionCallback));
	}

	/// <summary>
	/// Stops whatever clip is still playing before starting the exit clip; _isActive stays true
	/// until Hide is called.
	/// </summary>
	public void PlayExitAnimation(LeagueAnimationType positiveOrNegativeAnimation, Action completionCallback)
	{
		this._animation.Stop();
		LeagueAnimationType type = positiveOrNegativeAnimation;
		switch (type)
		{
		case LeagueAnimationType.LeagueAnimationTypePositive:
			EventManager.Instance.PostEvent("EVT_GUI_LP_FINISH_GREEN");
			break;
		case LeagueAnimationType.LeagueAnimationTypeNegative:
			EventManager.Instance.PostEvent("EVT_GUI_LP_FINISH_RED");
			break;
		case LeagueAnimationType.LeagueAnimationTypeNoChange:
			EventManager.Instance.PostEvent("EVT_GUI_LP_FINISH_GREY");
			break;
		}
		this._animationPlaying = true;
		this._animation.Play(this.exitAnimationName);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this._animation[this.exitAnimationName].length, completionCallback));
	}

	/// <summary>
	/// Shared completion wait for most Play methods; the callback runs after lengthToWait seconds
	/// of scaled time.
	/// </summary>
	private IEnumerator WaitForAnyAnimToFinish(float lengthToWait, Action callbackWhenFinished)
	{
		yield return new WaitForSeconds(lengthToWait);
		this._animationPlaying = false;
		callbackWhenFinished();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
		this._isActive = false;
	}

	/// <summary>
	/// Turns off each league panel and its label by the same index, so leagueNameLabels must be at
	/// least as long as panelsLeagues; the star loop relies on CreateStars having made one star per
	/// position.
	/// </summary>
	public void HideEverything()
	{
		for (int i = 0; i < this.panelsLeagues.Length; i++)
		{
			this.panelsLeagues[i].SetActive(false);
			this.leagueNameLabels[i].SetActive(false);
		}
		for (int j = 0; j < this.panelsStarPositions.Length; j++)
		{
			this.dynamicStars[j].Hide();
		}
	}

	/// <summary>
	/// The appear methods show league _index and leave it visible after the clip; only the out
	/// variants hide it again.
	/// </summary>
	public void PlayAnimationPreviousLeagueIn(int _index, Action completionCallback)
	{
		EventManager.Instance.PostEvent("EVT_GUI_LP_PREV_LEAGUE_IN");
		this.SetLeagueVisibleState(_index, true);
		this._animationPlaying = true;
		this._animation.Play(this.previousLeagueAppearAnim);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this._animation[this.previousLeagueAppearAnim].length, completionCallback));
	}

	public void PlayAnimationNextLeagueInGood(int _index, Action completionCallback)
	{
		EventManager.Instance.PostEvent("EVT_GUI_LP_NEXT_LEAGUE_IN");
		this.SetLeagueVisibleState(_index, true);
		this._animationPlaying = true;
		this._animation.Play(this.nextLeagueAppearGoodAnim);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this._animation[this.nextLeagueAppearGoodAnim].length, completionCallback));
	}

	public void PlayAnimationNextLeagueInBad(int _index, Action completionCallback)
	{
		EventManager.Instance.PostEvent("EVT_GUI_LP_NEXT_LEAGUE_IN_BAD");
		this.SetLeagueVisibleState(_index, true);
		this._animationPlaying = true;
		this._animation.Play(this.nextLeagueAppearBadAnim);
		base.StartCoroutine(this.WaitForAnyAnimToFinish(this._animation[this.nextLeagueAppearBadAnim].length, completionCallback));
	}

	public void PlayAnimationPreviousLeagueOutGood(int _index, Action completionCallback)
	{
		EventManager.Instance.PostEvent("EVT_GUI_LP_PREV_LEAGUE_OUT");
		this.SetVisibilityAndPlay(_index, this.previousLeagueDisappearGoodAnim, completionCallback);
	}

	public void PlayAnimationPreviousLeagueOutBad(int _index, Action completionCallback)
	{
		EventManager.Instance.PostEvent("EVT_GUI_LP_PREV_LEAGUE_OUT");
		this.SetVisibilityAndPlay(_index, this.previousLeagueDisappearBadAnim, completionCallback);
	}

	/// <summary>
	/// Used by the out animations: the league is shown for the clip's duration and hidden by
	/// WaitForLeagueOutAnimToFinish before the callback runs.
	/// </summary>
	private void SetVisibilityAndPlay(int _index, string _animName, Action _callbackOnCompleted)
	{
		this.SetLeagueVisibleState(_index, true);
		this._animationPlaying = true;
		this._animation.Play(_animName);
		base.StartCoroutine(this.WaitForLeagueOutAnimToFinish(this._animation[_animName].length, _index, _callbackOnCompleted));
	}

	private IEnumerator WaitForLeagueOutAnimToFinish(float lengthToWait, int index, Action callbackWhenFinished)
	{
		yield return new WaitForSeconds(lengthToWait);
		this._animationPlaying = false;
		// Hides the league before the callback, so it is already gone when the caller's next step
		// begins.
		this.SetLeagueVisibleState(index, false);
		callbackWhenFinished();
	}

	/// <summary>
	/// The panel and name label at the same index are toggled together.
	/// </summary>
	private void SetLeagueVisibleState(int index, bool state)
	{
		this.panelsLeagues[index].SetActive(state);
		this.leagueNameLabels[index].SetActive(state);
	}
}
