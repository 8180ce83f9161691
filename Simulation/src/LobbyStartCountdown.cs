/*
 * Counts down a lobby start timer and pushes the remaining time to a bound view on each Tick. Time
 * is measured with Time.realtimeSinceStartup, so the countdown keeps moving even when game time is
 * paused or scaled. Bind and Start must both have been called before Tick updates anything. Stop
 * and Hide both close the view and pause the countdown; only Stop also runs StopAction.
 */
using DG.Tweening;
using System;
using Svelto.Ticker;
using UnityEngine;

internal sealed class LobbyStartCountdown : ITickable
{
    public System.Action StopAction;

    private LobbyGameStartView _controller;
    
    private float _timerValue;
    private float _timerLowestResolution;
    private bool _useTimer;

    private bool _isPaused;

    public LobbyStartCountdown()
    {
        StopAction = EmptyTween;
        // The countdown starts paused when no world switch is pending. Start does not clear the
        // pause, so Tick stays idle until the pause is lifted.
        SetPauseState(WorldSwitcher.IsPendingSwitch() == false);
    }

    void SetPauseState(bool pauseState)
    {
        _isPaused = pauseState;
    }
    public bool IsStopped()
    {
        return _isPaused;
    }

    public void Bind(LobbyGameStartView component)
    {
        _controller = component;
        component.gameObject.SetActive(WorldSwitcher.IsPendingSwitch());
    }

    public void Tick(float dt)
    {
        if (_controller != null && _useTimer && IsStopped() == false)
        {
            //need to measure and update with realtimeSinceStartup since while maybe be paused!
            var timeDifference = Time.realtimeSinceStartup - _timerLowestResolution;

            // Each tick subtracts the real time elapsed since the previous tick and clamps the
            // result at zero. For example, 10 seconds with 0.5 elapsed leaves 9.5, while 0.2 with
            // 0.5 elapsed gives 0.
            _timerValue = _timerValue - timeDifference;
            _timerValue = Mathf.Max(_timerValue, 0);

            _controller.SetTimer(_timerValue);
            _timerLowestResolution = Time.realtimeSinceStartup;
        }
    }

    public void Stop()
    {
        if (_controller != null)
            _controller.Close();

        SetPauseState(true);

        //only run once
        StopAction();
        // Resetting to the empty action makes a second Stop call run nothing.
        StopAction = EmptyTween;
    }

    public void Hide()
    {
        if (_controller != null)
            _controller.Close();
        SetPauseState(true);
    }

    public void Start(float timeToStart)
    {
        _timerValue = timeToStart;
        _useTimer = true;
        // The baseline is reset here so that the first tick does not subtract the time that passed
        // before Start was called.
        _timerLowestResolution = Time.realtimeSinceStartup;
    }

    private static void EmptyTween()
    {

    }
}
