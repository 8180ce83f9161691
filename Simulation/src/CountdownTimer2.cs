/*
 * Runs a countdown as a Svelto task that polls the clock every frame and calls tick listeners with
 * the whole seconds left whenever that number changes. StartCountdown replaces any running task.
 * StopCountdown, or framework destruction, stops the task and sends a final 0. Adding and removing
 * listeners is locked, and the last reported value stays readable through GetRemainingSeconds.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class CountdownTimer2 : IWaitForFrameworkDestruction
{
    public void AddTickListener(Action<int> listener)
    {
        lock(_onCountDownLock)
        {
            _onCountDown += listener;
        }
    }

    public void RemoveTickListener(Action<int> listener)
    {
        lock(_onCountDownLock)
        {
            _onCountDown -= listener;
        }
    }

    int _lastSeconds;
    ITaskRoutine _task;
    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check even when no listener
    /// is attached.
    /// </summary>
    Action<int> _onCountDown = delegate
    {
    };

    readonly object _onCountDownLock = new object();

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        StopCountdown();
    }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory
    {
        private get; set;
    }

    public void StartCountdown(long seconds)
    {
        if(_task != null)
            _task.Stop();

        _task = TaskRunner.Instance.AllocateNewTask().Start(TimerEnumerator(seconds), true);
    }

    public int GetRemainingSeconds()
    {
        return _lastSeconds;
    }

    public void StopCountdown()
    {
        if(_task != null)
        {
            _task.Stop();
            _task = null;
            _lastSeconds = 0;
            _onCountDown(0);
        }
    }

    IEnumerator TimerEnumerator(long seconds)
    {
        DateTime endTime = DateTime.UtcNow.AddSeconds(seconds);
        float leftSeconds;
        int floorSeconds;

        while(true)
        {
            // Get remaining time and if it has changed update the last known value and notify any listeners
            leftSeconds = (float)(endTime - DateTime.UtcNow).TotalSeconds;
            floorSeconds = Math.Max(0, Mathf.FloorToInt(leftSeconds));

            // Because _lastSeconds starts at 0, the first frame always notifies, and while the
            // value is 0 it notifies every frame. Once the end time passes the task ends after
            // reporting 0.
            if(floorSeconds != _lastSeconds || 0 == _lastSeconds)
            {
                _onCountDown(floorSeconds);
                _lastSeconds = floorSeconds;
            }

            if(leftSeconds <= 0)
                yield break;

            yield return null;
        }
    }
}
