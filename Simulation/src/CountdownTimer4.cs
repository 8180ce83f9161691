/*
 * Counts down in wall-clock time. Start sets the remaining seconds and a UTC reference point. Each
 * running Tick then subtracts the real time elapsed since the previous Tick and ignores the frame
 * delta it is given. Completion listeners fire once, when the count first reaches zero, and the
 * timer then stops. Tick listeners receive the remaining seconds on every running Tick.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Utility;

internal sealed class CountdownTimer4
{
    public CountdownTimer4()
    {
        // Until Start is called, the timer reads as effectively endless.
        this.remainingSeconds = double.MaxValue;
        // Empty delegates let Tick invoke both listener lists without null checks.
        this.onCompleted = delegate()
        {
        };
        this.onTick = delegate(double _)
        {
        };
    }

    /// <summary>
    /// Synchronized takes a lock on the instance, so each listener change runs under that lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCompleted(Action listener)
    {
        this.onCompleted = (Action)Delegate.Combine(this.onCompleted, listener);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCompleted(Action listener)
    {
        this.onCompleted = (Action)Delegate.Remove(this.onCompleted, listener);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTick(Action<double> listener)
    {
        this.onTick = (Action<double>)Delegate.Combine(this.onTick, listener);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTick(Action<double> listener)
    {
        this.onTick = (Action<double>)Delegate.Remove(this.onTick, listener);
    }

    public void Start(int seconds)
    {
        this.stopped = false;
        this.remainingSeconds = (double)seconds;
        // Resetting the reference time means time spent stopped is not subtracted on the next
        // Tick.
        this.lastUpdate = DateTime.UtcNow;
    }

    public void Pause()
    {
        this.stopped = true;
    }

    public void Stop()
    {
        this.stopped = true;
    }

    public void Tick(float deltaTime)
    {
        if (!this.stopped)
        {
            DateTime utcNow = DateTime.UtcNow;
            float num = Convert.ToSingle((utcNow - this.lastUpdate).TotalSeconds);
            this.lastUpdate = utcNow;
            if (this.remainingSeconds > 0.0)
            {
                this.remainingSeconds -= (double)num;
            }
            bool flag = this.remainingSeconds <= 0.0;
            // Inside this block stopped is false, so the branch fires only when the count first
            // reaches zero. The value is then clamped: 0.3 seconds left minus 0.5 seconds elapsed
            // reports 0, not -0.2.
            if (flag != this.stopped)
            {
                this.stopped = flag;
                this.onCompleted();
                this.remainingSeconds = 0.0;
            }
            this.onTick(this.remainingSeconds);
        }
    }

    private int GetRemainingWholeSeconds()
    {
        // Rounds up, so 2.1 seconds left reads as 3.
        return (int)Math.Ceiling(this.remainingSeconds);
    }

    private DateTime lastUpdate;

    private double remainingSeconds;

    private bool stopped;

    private Action onCompleted;

    private Action<double> onTick;
}
