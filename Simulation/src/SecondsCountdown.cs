using System;

/// <summary>
/// The match countdown a progress timer runs, in whole seconds: set the seconds left and it
/// starts; each tick takes one second off and reports what is left; at zero it completes and
/// reports the seconds it ran.
/// </summary>
internal sealed class SecondsCountdown
{
	private float remaining;

	private float total;

	private bool running;

	private Action<int> onTick = delegate(int seconds)
	{
	};

	private Action<int> onFinish = delegate(int seconds)
	{
	};

	private Action onCompleted = delegate()
	{
	};

	private Action onStart = delegate()
	{
	};

	private Action onStop = delegate()
	{
	};

	public void AddTick(Action<int> listener)
	{
		onTick += listener;
	}

	public void AddFinish(Action<int> listener)
	{
		onFinish += listener;
	}

	public void AddCompleted(Action listener)
	{
		onCompleted += listener;
	}

	public void AddStart(Action listener)
	{
		onStart += listener;
	}

	public void RemoveCompleted(Action listener)
	{
		onCompleted -= listener;
	}

	public void RemoveTick(Action<int> listener)
	{
		onTick -= listener;
	}

	public void AddStop(Action listener)
	{
		onStop += listener;
	}

	/// <summary>
	/// Starts the countdown from the given seconds; zero or less stops it.
	/// </summary>
	public void Start(float seconds)
	{
		remaining = Math.Max(0f, seconds);
		total = remaining;
		running = remaining > 0f;
		if (running)
		{
			onStart();
		}
		else
		{
			onStop();
		}
	}

	/// <summary>
	/// One second passes.
	/// </summary>
	public void Tick()
	{
		if (!running)
		{
			return;
		}
		remaining = Math.Max(0f, remaining - 1f);
		onTick(GetSecondsLeft());
		if (remaining <= 0f)
		{
			running = false;
			onCompleted();
			onFinish((int)total);
		}
	}

	/// <summary>
	/// Sets the seconds left without starting or reporting.
	/// </summary>
	public void SetRemaining(float seconds)
	{
		remaining = Math.Max(0f, seconds);
	}

	/// <summary>
	/// The whole seconds left, rounded up.
	/// </summary>
	public int GetSecondsLeft()
	{
		return (int)Math.Ceiling(remaining);
	}
}
