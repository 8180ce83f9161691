using System.Runtime.CompilerServices;
using System;

/// <summary>
/// Counts down in wall-clock time and raises events when it expires and when the whole-second count
/// changes.
/// </summary>
internal sealed class CountdownTimer
{
    bool started;
    bool expired;
    double remainingSeconds;
    int lastWholeSeconds;
    DateTime lastUpdateTime;

    Action stateChanged;
    static Action noOpStateChanged;
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddStateListener(Action value)
    {
        stateChanged += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveStateListener(Action value)
    {
        stateChanged -= value;
    }
    Action <int> secondsChanged;
    static Action <int> noOpSecondsChanged;
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSecondsListener(Action <int> value)
    {
        secondsChanged += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSecondsListener(Action <int> value)
    {
        secondsChanged -= value;
    }

    public CountdownTimer()
    {
        // Starts far from zero so that the timer is never expired before StartCountdown.
        remainingSeconds = double.MaxValue;
        if (noOpStateChanged == null)
            noOpStateChanged = new Action(NoOpState);
        // Shared no-op delegates let the events be invoked without null checks.
        stateChanged = noOpStateChanged;
        if (noOpSecondsChanged == null)
            noOpSecondsChanged = new Action <int>(NoOpSeconds);
        secondsChanged = noOpSecondsChanged;
    }

    public void StartCountdown(double fromSeconds)
    {
        remainingSeconds = fromSeconds;
        lastUpdateTime = DateTime.UtcNow;
        started = true;

        // Starting at zero or below expires at once and fires stateChanged right away.
        bool isExpired = IsExpired();
        if (isExpired != expired)
        {
            expired = isExpired;
            stateChanged();
        }
    }

    public bool IsExpired()
    {
        return remainingSeconds <= 0 && started;
    }

    public void AdvanceTime(float deltaTime)
    {
        if (started)
        {
            DateTime now = DateTime.UtcNow;
            // The elapsed time comes from UtcNow rather than deltaTime, so pauses and frame-time
            // scaling still reduce the count.
            Single deltaRealtImeInSeconds = Convert.ToSingle((now - lastUpdateTime).TotalSeconds);

            lastUpdateTime = now;
            // Subtraction stops once at or below zero, so the remainder stays just under zero
            // instead of running on.
            if (remainingSeconds > 0)
                remainingSeconds -= deltaRealtImeInSeconds;

            bool isExpired = IsExpired();
            if (isExpired != expired)
            {
                expired = isExpired;
                stateChanged();
            }

            int newSeconds = GetSecondsLeft();
            // Fires when the whole seconds change and on every advance while at zero, so listeners
            // keep getting 0 after expiry.
            if (newSeconds != lastWholeSeconds || lastWholeSeconds == 0)
            {
                lastWholeSeconds = newSeconds;
                secondsChanged(lastWholeSeconds);
            }
        }
    }

    private int GetSecondsLeft()
    {
        // Rounds up: 2.1 seconds remaining shows as 3, and 0 is reached only when expired.
        return (int)Math.Ceiling(remainingSeconds);
    }

    static void NoOpState() { }

    static void NoOpSeconds(int _) { }
}
