using System;
using UnityEngine;

/// <summary>
/// The match clock: the server sets the match time, the clock runs on the frame clock between
/// settings, and listeners hear each time the server sets it. Callers read the elapsed seconds
/// under several names. Ticked with the battle.
/// </summary>
internal sealed class GameTimeProvider : Svelto.Ticker.ITickable
{
    event Action<float> onTimeSet;

    float _timeAtStart;
    float _startedAt;
    bool _running;
    DateTime _equipTime = DateTime.Now;
    TimeSpan _timeSpent;

    public void AddTimeListener(Action<float> listener)
    {
        onTimeSet += listener;
    }

    public void SetTime(float time)
    {
        _timeAtStart = time;
        _startedAt = Time.time;
        if (onTimeSet != null) onTimeSet(time);
    }

    public void Start()
    {
        _startedAt = Time.time;
        _running = true;
    }

    public void StartClock()
    {
        Start();
    }

    public void Stop()
    {
        _timeAtStart = GetMatchTime();
        _running = false;
    }

    public float GetMatchTime()
    {
        return _running ? _timeAtStart + (Time.time - _startedAt) : _timeAtStart;
    }

    public float GetMatchTimeSec() { return GetMatchTime(); }
    public float GetElapsedTime() { return GetMatchTime(); }
    public float GetElapsedGameTimeSec() { return GetMatchTime(); }

    /// <summary>
    /// When the player entered the battle.
    /// </summary>
    public DateTime GetEquipTime()
    {
        return _equipTime;
    }

    public void UpdateTimeSpent()
    {
        _timeSpent = DateTime.Now - _equipTime;
    }

    /// <summary>
    /// Ticked with the battle: keeps the time spent in the battle current.
    /// </summary>
    public void Tick(float deltaSec)
    {
        UpdateTimeSpent();
    }
}
