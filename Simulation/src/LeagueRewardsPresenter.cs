using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Drives the league rewards screen. It builds an ordered list of animation steps from the fetched
/// stats and plays them one at a time, each starting from the previous step's completion callback.
/// </summary>
internal sealed class LeagueRewardsPresenter : IGuiScreen, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, IComponent
{
  public LeagueRewardsScreen screen;
  private bool hasStats;
  private PlayerStats stats;
  private int stepIndex;
  private List<LeagueRewardsPresenter.AnimationStep> steps;
  private GuiScreenManager screenNavigator;
  private IServiceRequestFactory requestFactory;
  private IPlayerLevel playerLevel;
  private RankingAvailabilityGate leagueStore;

  public LeagueRewardsPresenter()
  {
  }

  void IWaitForFrameworkInitialization.OnFrameworkInitialized()
  {
    // Stats are requested once, at framework start. The screen is not ready to show until they
    // arrive and a screen has been set.
    this.RequestStats();
  }

  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    this.screen = null;
  }

  [Inject]
  public GuiScreenManager ScreenNavigator
  {
    private get
    {
      return this.screenNavigator;
    }
    set
    {
      this.screenNavigator = value;
    }
  }

  [Inject]
  public IServiceRequestFactory RequestFactory
  {
    private get
    {
      return this.requestFactory;
    }
    set
    {
      this.requestFactory = value;
    }
  }

  [Inject]
  internal IPlayerLevel PlayerLevel
  {
    private get
    {
      return this.playerLevel;
    }
    set
    {
      this.playerLevel = value;
    }
  }

  [Inject]
  internal RankingAvailabilityGate LeagueStore
  {
    private get
    {
      return this.leagueStore;
    }
    set
    {
      this.leagueStore = value;
    }
  }

  public GuiScreens GetScreenType()
  {
    return GuiScreens.LeagueRewardsScreen;
  }

  public TopBarStyle GetTopBarStyle()
  {
    return TopBarStyle.OffScreen;
  }

  public ShortCutMode GetShortCutMode()
  {
    return ShortCutMode.AnyKeyClear;
  }

  public bool IsBackgroundEnabled()
  {
    return true;
  }

  public bool IsModal()
  {
    return false;
  }

  public void EnableBackground(bool b)
  {
  }

  public bool IsReadyToShow()
  {
    // Requires both a screen and loaded stats. A failed fetch leaves hasStats false, so the screen
    // never reports ready.
    return (UnityEngine.Object) this.screen != (UnityEngine.Object) null && this.hasStats;
  }

  public void SetScreen(LeagueRewardsScreen a)
  {
    this.screen = a;
  }

  private void RequestStats()
  {
    LeagueRewardsRequest rewardsRequest = this.RequestFactory.Create<LeagueRewardsRequest>();
    rewardsRequest.SetAnswer(new ServiceAnswer<PlayerStats>(new Action<PlayerStats>(this.OnStatsLoaded), new Action<ServiceBehaviour>(this.OnStatsFailed)));
    rewardsRequest.Execute();
  }

  public bool HasRewardsPending()
  {
    if (!this.LeagueStore.IsRankingSufficient())
      return false;
    // `stats` is a struct, so before loading or after a failure this reads default values rather
    // than throwing.
    return this.stats.IsLocked;
  }

  public void ShowScreen()
  {
    this.ScreenNavigator.SetScreenState(GuiScreens.LeagueRewardsScreen, GuiInputType.Show);
  }

  public ScreenResult GetNavigationConfig()
  {
    // The order matters here. Steps must exist before StartSteps indexes steps[0], and
    // HideEverything clears the previous run before the animations begin.
    this.BuildSteps();
    this.screen.HideEverything();
    this.StartSteps();
    return ScreenResult.OpenScreen;
  }

  public bool Hide()
  {
    // The exit animation depends on direction: Rank above Level is positive, below is negative,
    // and equal means no change. Returning false leaves the hiding to OnExitAnimationCompleted.
    if (this.stats.Rank > this.stats.Level)
      this.screen.PlayExitAnimation(LeagueRewardsScreen.LeagueAnimationType.LeagueAnimationTypePositive, new Action(this.OnExitAnimationCompleted));
    else if (this.stats.Rank < this.stats.Level)
      this.screen.PlayExitAnimation(LeagueRewardsScreen.LeagueAnimationType.LeagueAnimationTypeNegative, new Action(this.OnExitAnimationCompleted));
    else
      this.screen.PlayExitAnimation(LeagueRewardsScreen.LeagueAnimationType.LeagueAnimationTypeNoChange, new Action(this.OnExitAnimationCompleted));
    return false;
  }

  public bool IsActive()
  {
    return (UnityEngine.Object) this.screen != (UnityEngine.Object) null && this.screen.IsActive();
  }

  private void BuildSteps()
  {
    // The first step's stepValue is cast to LeagueAnimationType in PlayStep. So 0, 1 and 2 must
    // stay in line with Positive, Negative and NoChange in that enum.
    this.steps = new List<LeagueRewardsPresenter.AnimationStep>();
    if (this.stats.Rank > this.stats.Level)
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPromotion,
        stepValue = 0
      });
    else if (this.stats.Rank < this.stats.Level)
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPromotion,
        stepValue = 1
      });
    else
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPromotion,
        stepValue = 2
      });
    this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
    {
      kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueIn,
      stepValue = (int) this.stats.Level
    });
    if (this.stats.Rank > this.stats.Level)
    {
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueOutGood,
        stepValue = (int) this.stats.Level
      });
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationNextLeagueInGood,
        stepValue = (int) this.stats.Rank
      });
    }
    if (this.stats.Rank < this.stats.Level)
    {
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueOutBad,
        stepValue = (int) this.stats.Level
      });
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationNextLeagueInBad,
        stepValue = (int) this.stats.Rank
      });
    }
    // When the league changed, all Score stars appear plainly. When it did not, Experience stars
    // appear first, followed by awarded stars for any gain or lost stars for any drop. For
    // example, Experience 3 and Score 5 give stars 0..2 normal and 3..4 awarded. Experience 5 and
    // Score 3 give stars 0..4 normal, then 4 and 3 lost.
    int num = (int) this.stats.Experience;
    int count = 0;
    int num2 = 0;
    if (this.stats.Rank != this.stats.Level)
    {
      num = (int) this.stats.Score;
    }
    else
    {
      if (this.stats.Score > this.stats.Experience)
        count = (int) (this.stats.Score - this.stats.Experience);
      if (this.stats.Score < this.stats.Experience)
        num2 = (int) (this.stats.Experience - this.stats.Score);
    }
    for (int index = 0; index < num; ++index)
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStar,
        stepValue = index
      });
    for (int index = num; index < num + count; ++index)
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStarAward,
        stepValue = index
      });
    // Lost stars count down from the highest index, so they are removed from the end.
    for (int index = num - 1; index > num - num2 - 1; --index)
      this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
      {
        kind = LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStarLost,
        stepValue = index
      });
    // The progress bar is always last, so the list is never empty and StartSteps can safely read
    // steps[0].
    this.steps.Add(new LeagueRewardsPresenter.AnimationStep()
    {
      kind = LeagueRewardsPresenter.AnimationStepKind.AnimationProgressBar,
      stepValue = 0
    });
  }

  public void StartSteps()
  {
    this.stepIndex = 0;
    this.PlayStep(this.steps[0]);
  }

  /// <summary>
  /// Each screen call gets OnStepCompleted, which chains to the next step. A screen that never
  /// calls back stalls the whole sequence.
  /// </summary>
  private void PlayStep(LeagueRewardsPresenter.AnimationStep a)
  {
    switch (a.kind)
    {
      case LeagueRewardsPresenter.AnimationStepKind.AnimationPromotion:
        this.screen.PlayEntryAnimation((LeagueRewardsScreen.LeagueAnimationType) a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueIn:
        this.screen.PlayAnimationPreviousLeagueIn(a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueOutGood:
        this.screen.PlayAnimationPreviousLeagueOutGood(a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationPreviousLeagueOutBad:
        this.screen.PlayAnimationPreviousLeagueOutBad(a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationNextLeagueInGood:
        this.screen.PlayAnimationNextLeagueInGood(a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationNextLeagueInBad:
        this.screen.PlayAnimationNextLeagueInBad(a.stepValue, new Action(this.OnStepCompleted));
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStar:
        this.screen.PlayStarAnimation(a.stepValue, new Action(this.OnStepCompleted), LeagueRewardStar.StarAnimationType.AppearNormal);
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStarAward:
        this.screen.PlayStarAnimation(a.stepValue, new Action(this.OnStepCompleted), LeagueRewardStar.StarAnimationType.Awarded);
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationGenerateStarLost:
        this.screen.PlayStarAnimation(a.stepValue, new Action(this.OnStepCompleted), LeagueRewardStar.StarAnimationType.Lost);
        break;
      case LeagueRewardsPresenter.AnimationStepKind.AnimationProgressBar:
        // The trend text is set right after the bar starts, without waiting for it to finish.
        this.screen.showTrend((float) this.stats.Ratio, new Action(this.OnStepCompleted));
        this.UpdateTrendText();
        break;
    }
  }

  private void UpdateTrendText()
  {
    // The threshold is about 1e-5 (the float value of 0.00001), so a near-zero Ratio counts as no
    // change.
    if (Math.Abs(this.stats.Ratio) < 9.99999974737875E-06)
      this.screen.SetTrendText(LeagueRewardsScreen.LeagueRankTextHint.HintNoChange);
    else if (this.stats.Ratio > 0.0)
    {
      // The "RankUp" and "RankDown" hints are used whenever the league or the star count moved,
      // not only on a league change.
      if (this.stats.Level != this.stats.Rank || this.stats.Experience != this.stats.Score)
        this.screen.SetTrendText(LeagueRewardsScreen.LeagueRankTextHint.HintRankIncreasingRankUp);
      else
        this.screen.SetTrendText(LeagueRewardsScreen.LeagueRankTextHint.HintRankIncreasing);
    }
    else if (this.stats.Level != this.stats.Rank || this.stats.Experience != this.stats.Score)
      this.screen.SetTrendText(LeagueRewardsScreen.LeagueRankTextHint.HintRankDecreasingRankDown);
    else
      this.screen.SetTrendText(LeagueRewardsScreen.LeagueRankTextHint.HintRankDecreasing);
  }

  private void OnStepCompleted()
  {
    ++this.stepIndex;
    // This stops after the last step. Nothing further runs when the sequence ends.
    if (this.stepIndex == this.steps.Count)
      return;
    this.PlayStep(this.steps[this.stepIndex]);
  }

  private void OnExitAnimationCompleted()
  {
    this.screen.Hide();
    this.ScreenNavigator.SetScreenState(GuiScreens.None, GuiInputType.Hide);
  }

  private void OnStatsLoaded(PlayerStats a)
  {
    this.stats = a;
    this.hasStats = true;
  }

  private void OnStatsFailed(ServiceBehaviour a)
  {
    this.hasStats = false;
    // Resetting to default keeps the later reads of `stats` defined, but they show zeros.
    this.stats = default(PlayerStats);
    ErrorWindow.ShowStandardErrorWindow(a);
  }

  internal struct AnimationStep
  {
    public LeagueRewardsPresenter.AnimationStepKind kind;
    public int stepValue;
  }

  internal enum AnimationStepKind
  {
    AnimationPromotion,
    AnimationPreviousLeagueIn,
    AnimationPreviousLeagueOutGood,
    AnimationPreviousLeagueOutBad,
    AnimationNextLeagueInGood,
    AnimationNextLeagueInBad,
    AnimationGenerateStar,
    AnimationGenerateStarAward,
    AnimationGenerateStarLost,
    AnimationProgressBar,
  }
}
