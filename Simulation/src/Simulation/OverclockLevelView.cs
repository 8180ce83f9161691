/*
 * Animates the player's level progress bar with two fill sprites: a highlight that moves toward
 * the target quickly and a foreground that follows after a delay, both stepped each frame by
 * rate-limited filters. Update runs a three-state machine. Ready tracks progress from
 * UpdateClockCycles, LevelingUp fills the highlight to full after LevelUp, and LevelUpReset drains
 * both bars to their starting fill before returning to Ready. The view also pops an awarded-cycles
 * label, plays level-up and auto-regen animations and sound, and toggles HUD panels and the timer.
 * Start and OnDestroy tell the injected presenter when the view appears and goes away.
 */
using Fabric;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
	public partial class OverclockLevelView : MonoBehaviour, IAutoRegenView, IComponent
	{
		public UISprite overclockerBarForeground;
		public UISprite overclockerBarHighlight;
		public UILabel overclockLevelLabel;
		public UILabel awardedclockCyclesLabel;
		
		public string awardedclockCyclesAnimationName;
		public string levelUpAnimationName;

		/// <summary>
		/// These are seconds for a full 0..1 sweep; Start turns them into fill-per-second limits,
		/// so 5 seconds gives 0.2 and 1 second gives 1.0.
		/// </summary>
		public float overclockForegroundSpeedInSeconds = 5.0f;
		public float overclockHighlightSpeedInSeconds = 1.0f;
		public float overclockForegroundDelaySeconds = 2.0f;
		public string levelUpSoundName = ResourceStrings.Lookup(-700161191);

		public string autoRegenHealthAnimationNamePt2 = ResourceStrings.Lookup(-700154699);
		public string autoRegenHealthAnimationNamePt1 = ResourceStrings.Lookup(-700154722);
		private float _responsiveness = 35.0f;

		private OverclockLevelView.OverclockerAnimationState _overclockerAnimationState;
		/// <summary>
		/// Holds the game time at which the foreground may start moving; -1 means no move is
		/// scheduled.
		/// </summary>
		private float _foregroundStartUpdatetime = -1.0f;
		private float _overclockerAdvancementDesiredPercentage;
		private float _overclockerHighlightMaxSpeed;
		private float _overclockerForegroundMaxSpeed;
		private RateLimitedFilter _overclockerForegroundValueFollower;
		private RateLimitedFilter _overclockerHighlightValueFollower;
		/// <summary>
		/// Accumulates deltaTime in Update and is the clock that all scheduling in this view
		/// compares against.
		/// </summary>
		private float _time;
		/// <summary>
		/// Both values are captured in Start from the sprites' initial fills. The highlight's fill
		/// becomes the bar's empty level, and the foreground keeps the same gap above the highlight
		/// at every target.
		/// </summary>
		private float _overclockerBarMinFillAmount;
		private float _overclockerforegroundOffset;
		private UnityEngine.Animation _overclockerAnimation;
		/// <summary>
		/// -1 means no cycles are waiting to be shown; otherwise it holds the count in hundreds
		/// waiting for the label.
		/// </summary>
		private int _awardedClockCyclesEvent = -1;
		private string _awardedClockcyclesLabelInitialValue;
		private string _levelId;

		public GameObject classicModeGui;
		public GameObject normalModeGui;
		public GameObject cray;
		public GameObject timer;

		public UILabel timerLabel;

		private IOverclockLevelListener _overclockLevelPresenter;

		[Inject]
		internal IOverclockLevelListener overclockLevelPresenter
		{
			private get
			{
				return this._overclockLevelPresenter;
			}
			set
			{
				this._overclockLevelPresenter = value;
			}
		}

		private void Start()
		{
			// Read before any change, so later popups can prefix the original label text.
			this._awardedClockcyclesLabelInitialValue = this.awardedclockCyclesLabel.text;
			this._overclockerAnimation = base.GetComponent<UnityEngine.Animation>();
			this._overclockerForegroundMaxSpeed = 1f / this.overclockForegroundSpeedInSeconds;
			this._overclockerHighlightMaxSpeed = 1f / this.overclockHighlightSpeedInSeconds;
			this._overclockerBarMinFillAmount = this.overclockerBarHighlight.fillAmount;
			this._overclockerforegroundOffset = this.overclockerBarForeground.fillAmount - this.overclockerBarHighlight.fillAmount;
			this._overclockerForegroundValueFollower = new RateLimitedFilter(this._responsiveness, this._overclockerForegroundMaxSpeed);
			this._overclockerHighlightValueFollower = new RateLimitedFilter(this._responsiveness, this._overclockerHighlightMaxSpeed);

			// Announced last, so any immediate call from the presenter finds the filters and
			// limits already set.
			this.overclockLevelPresenter.OnLevelShown(this);
		}

		private void OnDestroy()
		{
			this.overclockLevelPresenter.OnLevelHidden(this);
		}

		private void Update()
		{
			float _deltaTime = UnityEngine.Time.deltaTime;
			this._time += _deltaTime;
			switch (this._overclockerAnimationState)
			{
				case OverclockLevelView.OverclockerAnimationState.Ready:
					this.UpdateOverclockerReadyState(_deltaTime);
					this.UpdateAwardedClockCyclesEvents();
					break;
				case OverclockLevelView.OverclockerAnimationState.LevelUpReset:
					this.UpdateOverclockerLevelUpResetState(_deltaTime);
					break;
				case OverclockLevelView.OverclockerAnimationState.LevelingUp:
					this.UpdateOverclockerLevelingUpState(_deltaTime);
					break;
			}
		}

		/// <summary>
		/// clockCycles is shown in hundreds: 1240 gives 12.4, which rounds to 12 and adds to any
		/// count not yet shown. The foreground delay is armed only once while Ready, so a stream of
		/// updates does not keep pushing it back.
		/// </summary>
		public void UpdateClockCycles(int clockCycles, float advancementPercentage)
		{
			this._overclockerAdvancementDesiredPercentage = advancementPercentage;
			int d = UnityEngine.Mathf.RoundToInt(clockCycles / 100f);
			if (this._awardedClockCyclesEvent < 0)
			{
				this._awardedClockCyclesEvent = 0;
			}
			this._awardedClockCyclesEvent += d;
			if (this._overclockerAnimationState == OverclockLevelView.OverclockerAnimationState.Ready && this._foregroundStartUpdatetime < 0f)
			{
				this._foregroundStartUpdatetime = this._time + this.overclockForegroundDelaySeconds;
			}
		}

		/// <summary>
		/// Progress resets to zero for the next level, and both filters take the faster highlight
		/// limit, so the foreground drains as quickly as the highlight fills. The level text is
		/// stored now and shown only when the highlight reaches full.
		/// </summary>
		public void LevelUp(uint level)
		{
			this._overclockerAdvancementDesiredPercentage = 0f;
			this._levelId = level.ToString();
			this._overclockerForegroundValueFollower.SetLimit(this._overclockerHighlightMaxSpeed);
			this._overclockerHighlightValueFollower.SetLimit(this._overclockerHighlightMaxSpeed);
			this._overclockerAnimationState = OverclockLevelView.OverclockerAnimationState.LevelingUp;
			this._foregroundStartUpdatetime = this._time + this.overclockForegroundDelaySeconds;
		}

		private void UpdateAwardedClockCyclesEvents()
		{
			// A new popup waits for the previous one to finish, and cycles arriving meanwhile keep
			// adding to the count. A count that rounded to 0 never shows.
			if (this._awardedClockCyclesEvent > 0 && !this._overclockerAnimation.IsPlaying(this.awardedclockCyclesAnimationName))
			{
				this.awardedclockCyclesLabel.gameObject.SetActive(true);
				this.awardedclockCyclesLabel.text = this._awardedClockcyclesLabelInitialValue + this._awardedClockCyclesEvent.ToString();
				this._overclockerAnimation.Play(this.awardedclockCyclesAnimationName);
				this._awardedClockCyclesEvent = -1;
			}
		}

		private void UpdateOverclockerLevelingUpState(float deltaTime)
		{
			float value = 0f;
			// Either the filter's true result or a fill within 0.001 of full ends the fill-up.
			bool flag = this._overclockerHighlightValueFollower.StepTowards(deltaTime, this.overclockerBarHighlight.fillAmount, 1f, out value);
			this.overclockerBarHighlight.fillAmount = value;
			if (flag || Mathf.Abs(this.overclockerBarHighlight.fillAmount - 1f) < 0.001)
			{
				EventManager.Instance.PostEvent(this.levelUpSoundName, EventAction.PlaySound);
				this.overclockLevelLabel.text = this._levelId.ToString();
				// Blend with a fade time of 0 brings the level-up clip to full weight at once.
				this._overclockerAnimation.Blend(this.levelUpAnimationName, 1f, 0f);
				this._overclockerHighlightValueFollower.ResetOutput();
				// The highlight drops to the slower foreground limit for the drain in
				// LevelUpReset.
				this._overclockerHighlightValueFollower.SetLimit(this._overclockerForegroundMaxSpeed);
				this._overclockerAnimationState = OverclockLevelView.OverclockerAnimationState.LevelUpReset;
				this._foregroundStartUpdatetime = this._time + this.overclockForegroundDelaySeconds;
			}
			// Runs on every frame of this state, so meanwhile the foreground drains to its resting
			// fill, the empty level plus the offset.
			this._overclockerForegroundValueFollower.StepTowards(deltaTime, this.overclockerBarForeground.fillAmount, this._overclockerBarMinFillAmount + this._overclockerforegroundOffset, out value);
			this.overclockerBarForeground.fillAmount = value;
		}

		private void UpdateOverclockerLevelUpResetState(float deltaTime)
		{
			float value = 0f;
			bool flag = this._overclockerForegroundValueFollower.StepTowards(deltaTime, this.overclockerBarForeground.fillAmount, this._overclockerBarMinFillAmount + this._overclockerforegroundOffset, out value);
			this.overclockerBarForeground.fillAmount = value;
			// Overwrites the foreground's result, so only the highlight reaching the empty level,
			// together with a finished level-up clip, ends this state.
			flag = this._overclockerHighlightValueFollower.StepTowards(deltaTime, this.overclockerBarHighlight.fillAmount, this._overclockerBarMinFillAmount, out value);
			this.overclockerBarHighlight.fillAmount = value;
			if (flag && !this._overclockerAnimation.IsPlaying(this.levelUpAnimationName))
			{
				this._overclockerForegroundValueFollower.ResetOutput();
				this._overclockerHighlightValueFollower.ResetOutput();
				// Speed limits go back to the values set in Start before normal tracking resumes.
				this._overclockerForegroundValueFollower.SetLimit(this._overclockerForegroundMaxSpeed);
				this._overclockerHighlightValueFollower.SetLimit(this._overclockerHighlightMaxSpeed);
				this._overclockerAnimationState = OverclockLevelView.OverclockerAnimationState.Ready;
			}
		}

		private void UpdateOverclockerReadyState(float deltaTime)
		{
			float value = 0f;
			// Maps progress 0..1 into the fill range above the empty level. With an empty level of
			// 0.1 and progress 0.5, the target is 0.5 × 0.9 + 0.1 = 0.55.
			float num = this._overclockerAdvancementDesiredPercentage * (1f - this._overclockerBarMinFillAmount) + this._overclockerBarMinFillAmount;
			bool flag = this._overclockerHighlightValueFollower.StepTowards(deltaTime, this.overclockerBarHighlight.fillAmount, num, out value);
			this.overclockerBarHighlight.fillAmount = value;
			// The > 0 check also rejects the -1 sentinel, so the foreground stays still until
			// UpdateClockCycles or a level-up arms the delay.
			if (this._time >= this._foregroundStartUpdatetime && this._foregroundStartUpdatetime > 0f)
			{
				flag = this._overclockerForegroundValueFollower.StepTowards(deltaTime, this.overclockerBarForeground.fillAmount, num + this._overclockerforegroundOffset, out value);
				this.overclockerBarForeground.fillAmount = value;
				if (flag)
				{
					// Disarms the schedule once the foreground arrives, so the next
					// UpdateClockCycles starts a fresh delay.
					this._foregroundStartUpdatetime = -1f;
				}
			}
		}

		public void SwitchToNotActiveMode()
		{
			this.classicModeGui.SetActive(true);
			this.normalModeGui.SetActive(false);
		}

		public void SwitchToActiveMode()
		{
			this.classicModeGui.SetActive(false);
			this.normalModeGui.SetActive(true);
		}

		/// <summary>
		/// Resets the clip to its start and loops it forward.
		/// </summary>
		public void PlaySecondAutoRegenAnimation()
		{
			UnityEngine.AnimationState animationState = this._overclockerAnimation[this.autoRegenHealthAnimationNamePt2];
			animationState.wrapMode = UnityEngine.WrapMode.Loop;
			animationState.time = 0f;
			animationState.speed = 1f;
			this._overclockerAnimation.Play(autoRegenHealthAnimationNamePt2);
		}

		public void StopSecondAutoRegenAnimation()
		{
			UnityEngine.AnimationState animationState = this._overclockerAnimation[this.autoRegenHealthAnimationNamePt2];
			animationState.wrapMode = UnityEngine.WrapMode.Default;
			animationState.time = animationState.length;
			// A negative speed plays the same clip backwards, and Default wrap stops it from
			// looping.
			animationState.speed = -1f;
			this._overclockerAnimation.Play(autoRegenHealthAnimationNamePt2);
		}

		public void PlayFirstAutoRegenAnimation()
		{
			this._overclockerAnimation.Play(autoRegenHealthAnimationNamePt1);
		}

		/// <summary>
		/// Shows either the timer or the cray object, never both.
		/// </summary>
		public void SetTimerLabel(int seconds, bool isActive)
		{
			this.timer.SetActive(isActive);
			this.cray.SetActive(!isActive);
			this.timerLabel.text = seconds.ToString();
		}
	}
}
