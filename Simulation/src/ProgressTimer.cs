/*
 * Drives a round countdown and a per-frame timer from external ticks. Begin resets item tracking,
 * pauses the frame timer and starts the countdown from the time still left. Each Tick forwards to
 * listeners, advances the countdown and then either finishes, when RequestFinish was called, or
 * restarts the frame timer. Four delay values get defaults after injection and can be replaced by
 * Configure; the fourth sets the countdown when the scheduler resets. Two listener sets exist: the
 * Add/Remove pairs fire on this timer's own events, while the Subscribe methods go straight to the
 * inner timers.
 */
using System;
using Svelto.DataStructures;

internal sealed class ProgressTimer : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
	[Svelto.IoC.Inject]
	internal GameTimeProvider TimeSource
	{
		private get
		{
			return this.timeSource;
		}

		set
		{
			this.timeSource = value;
		}
	}

	[Svelto.IoC.Inject]
	internal AltimeterManager Scheduler
	{
		private get
		{
			return this.scheduler;
		}

		set
		{
			this.scheduler = value;
		}
	}

	/// <summary>
	/// Each event starts with a no-op handler that outside code cannot remove, so the fields are
	/// never null when invoked without a check. isReady starts true.
	/// </summary>
	public ProgressTimer()
	{
		this.countdown = new SecondsCountdown();
		this.frameTimer = new CountdownTimer4();
		this.isReady = true;
		this.onTick = new System.Action<int>(IgnoreTick);
		this.onStart = new System.Action(IgnoreStart);
		this.onStop = delegate()
		{
		};
		this.onFinish = new System.Action(IgnoreFinish);
		this.onItemsChanged = delegate(Svelto.DataStructures.FasterList<bool> items, int added)
		{
		};
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddTickListener(Action<int> listener)
	{
		this.onTick += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveTickListener(Action<int> listener)
	{
		this.onTick -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddStartListener(Action listener)
	{
		this.onStart += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveStartListener(Action listener)
	{
		this.onStart -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddStopListener(Action listener)
	{
		this.onStop += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveStopListener(Action listener)
	{
		this.onStop -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddFinishListener(Action listener)
	{
		this.onFinish += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveFinishListener(Action listener)
	{
		this.onFinish -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddItemsChangedListener(Action<Svelto.DataStructures.FasterList<bool>, int> listener)
	{
		this.onItemsChanged += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveItemsChangedListener(Action<Svelto.DataStructures.FasterList<bool>, int> listener)
	{
		this.onItemsChanged -= listener;
	}

	/// <summary>
	/// Default delays are 300, 30, 20 and 300. Delay three restarts the frame timer and delay four
	/// is the countdown target used by RecalculateRemaining.
	/// </summary>
	void IDependencyAware.OnDependenciesInjected()
	{
		this.Scheduler.AddResetListener(new System.Action(this.RecalculateRemaining));
		this.SetDelayOne(300);
		this.SetDelayTwo(30);
		this.SetDelayThree(20);
		this.SetDelayFour(300);
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate for the same instance and method compares equal, so this removes the one
		// added on injection.
		this.Scheduler.RemoveResetListener(new System.Action(this.RecalculateRemaining));
	}

	public int GetDelayOne()
	{
		return this.delayOne;
	}

	private void SetDelayOne(int value)
	{
		this.delayOne = value;
	}

	public int GetDelayTwo()
	{
		return this.delayTwo;
	}

	private void SetDelayTwo(int value)
	{
		this.delayTwo = value;
	}

	public int GetDelayThree()
	{
		return this.delayThree;
	}

	private void SetDelayThree(int value)
	{
		this.delayThree = value;
	}

	public int GetDelayFour()
	{
		return this.delayFour;
	}

	private void SetDelayFour(int value)
	{
		this.delayFour = value;
	}

	public void SubscribeCompleted(Action listener)
	{
		this.countdown.AddCompleted(listener);
	}

	public void UnsubscribeCompleted(Action listener)
	{
		this.countdown.RemoveCompleted(listener);
	}

	public void SubscribeTick(Action<int> listener)
	{
		this.countdown.AddTick(listener);
	}

	public void UnsubscribeTick(Action<int> listener)
	{
		this.countdown.RemoveTick(listener);
	}

	public void SubscribeFrame(Action listener)
	{
		this.frameTimer.AddCompleted(listener);
	}

	public void SubscribeFrameProgress(Action<double> listener)
	{
		this.frameTimer.AddTick(listener);
	}

	public void SubscribeStart(Action listener)
	{
		this.countdown.AddStart(listener);
	}

	public void SubscribeStop(Action listener)
	{
		this.countdown.AddStop(listener);
	}

	public void SubscribeFinish(Action<int> listener)
	{
		this.countdown.AddFinish(listener);
	}

	public void UnsubscribeFrame(Action listener)
	{
		this.frameTimer.RemoveCompleted(listener);
	}

	public void UnsubscribeFrameProgress(Action<double> listener)
	{
		this.frameTimer.RemoveTick(listener);
	}

	public void SetRemaining(float seconds)
	{
		this.countdown.Start(seconds);
	}

	public void ResetFrame()
	{
		this.frameTimer.Start(this.GetDelayThree());
	}

	public int GetElapsed()
	{
		return this.countdown.GetSecondsLeft();
	}

	/// <summary>
	/// Replaces all four delays. The countdown is recomputed only once match time is past zero, so
	/// configuring before a match leaves it alone.
	/// </summary>
	public void Configure(int delayOne, int delayTwo, int delayThree, int delayFour)
	{
		this.SetDelayOne(delayOne);
		this.SetDelayTwo(delayTwo);
		this.SetDelayThree(delayThree);
		this.SetDelayFour(delayFour);
		if (this.TimeSource.GetMatchTimeSec() > 0f)
		{
			this.RecalculateRemaining();
		}
	}

	public void RequestFinish()
	{
		this.finishRequested = true;
	}

	/// <summary>
	/// Listeners run before the countdown advances. With a finish requested, the timer reports
	/// ready and fires onFinish without restarting the frame timer. Otherwise it reports busy and
	/// the frame timer restarts at delay three.
	/// </summary>
	public void Tick(int tick)
	{
		this.onTick(tick);
		this.countdown.Tick();
		if (this.finishRequested)
		{
			this.isReady = true;
			this.onFinish();
		}
		else
		{
			this.isReady = false;
			this.ResetFrame();
		}
	}

	/// <summary>
	/// Remaining is the duration minus the time since start: duration 60, start 10 and match time
	/// 25 give 45. That value is used only when the duration exceeds the countdown's seconds left;
	/// otherwise the countdown restarts at its current seconds left. A finish requested earlier is
	/// cleared.
	/// </summary>
	public void Begin(float startTime, int duration)
	{
		this.onStart();
		this.processedCount = 0;
		this.frameTimer.Pause();
		float remaining = (float)duration - (this.TimeSource.GetMatchTimeSec() - startTime);
		if (duration > this.GetElapsed())
		{
			this.SetRemaining(remaining);
		}
		else
		{
			this.SetRemaining((float)this.GetElapsed());
		}
		this.finishRequested = false;
	}

	/// <summary>
	/// Reports how many items came since the last call: going from 5 to 8 items gives 3. Begin
	/// resets the count to 0, and a shorter list gives a negative count.
	/// </summary>
	public void ProcessItems(Svelto.DataStructures.FasterList<bool> items)
	{
		int added = items.Count - this.processedCount;
		this.processedCount = items.Count;
		this.onItemsChanged(items, added);
	}

	/// <summary>
	/// Marks ready before listeners run, so a listener checking IsReady sees true.
	/// </summary>
	public void Stop()
	{
		this.isReady = true;
		this.frameTimer.Stop();
		this.onStop();
	}

	public bool IsReady()
	{
		return this.isReady;
	}

	public void SetProgress(float value)
	{
		this.countdown.SetRemaining(value);
	}

	public void SetRate(float value)
	{
		this.frameTimer.Tick(value);
	}

	/// <summary>
	/// Match time is rounded up: delay four of 300 at 12.3 seconds gives 300 - 13 = 287. A zero or
	/// negative result is clamped to 1 second.
	/// </summary>
	private void RecalculateRemaining()
	{
		int remaining = this.GetDelayFour() - (int)Math.Ceiling((double)this.TimeSource.GetMatchTimeSec());
		if (remaining > 0)
		{
			this.SetRemaining((float)remaining);
		}
		else
		{
			this.SetRemaining(1f);
		}
	}

	private static void IgnoreTick(int tick)
	{
	}

	private static void IgnoreStart()
	{
	}

	private static void IgnoreFinish()
	{
	}

	private SecondsCountdown countdown;

	private CountdownTimer4 frameTimer;

	public bool isReady;

	private bool finishRequested;

	private int processedCount;

	private Action<int> onTick;

	private Action onStart;

	private Action onStop;

	private Action onFinish;

	private Action<Svelto.DataStructures.FasterList<bool>, int> onItemsChanged;

	private GameTimeProvider timeSource;

	private AltimeterManager scheduler;

	private int delayOne;

	private int delayTwo;

	private int delayThree;

	private int delayFour;
}
