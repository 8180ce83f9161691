/*
 * Links a ProgressTimer to a bound view. Each Tick passes the frame delta to the timer. The
 * timer's callbacks then update the view's time-left display, toggle its timer visibility when the
 * timer completes, and show the vote-in-progress state from the second tick listener.
 * Subscriptions are made after injection and removed when the framework is destroyed. The handlers
 * use the view without null checks, so a view must be bound whenever the timer fires.
 */
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;

internal sealed class SurrenderCooldownPresenter : IDependencyAware, IWaitForFrameworkDestruction, ITickable
{
	SurrenderCooldownView view;
	ProgressTimer cooldownService;

	void IDependencyAware.OnDependenciesInjected()
	{
		CooldownService.SubscribeTick(ValueChanged);
		CooldownService.SubscribeCompleted(VoteInProgress);
		CooldownService.SubscribeCompleted(Reset);
		CooldownService.AddTickListener(WonElectionByPercentage);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		CooldownService.UnsubscribeTick(ValueChanged);
		CooldownService.UnsubscribeCompleted(VoteInProgress);
		CooldownService.UnsubscribeCompleted(Reset);
		CooldownService.RemoveTickListener(WonElectionByPercentage);
	}

	[Inject]
	internal ProgressTimer CooldownService
	{
		private get
		{
			return cooldownService;
		}
		set
		{
			cooldownService = value;
		}
	}

	public void BindView(SurrenderCooldownView view)
	{
		this.view = view;
	}

	public void UnbindView(SurrenderCooldownView view)
	{
		// Clears the stored view whatever view is passed in.
		this.view = null;
	}

	public void Tick(float deltaSec)
	{
		CooldownService.SetProgress(deltaSec);
	}

	void ValueChanged(int timeLeft)
	{
		view.UpdateCooldownTimeLeft(timeLeft);
	}

	void Reset()
	{
		view.FlipCooldownTimerVisibility();
	}

	void VoteInProgress()
	{
	}

	void WonElectionByPercentage(int percent)
	{
		view.ShowVoteInProgress();
	}
}
