/*
 * Per team (or machine), the events of a team base capture that the music and cues follow: the
 * capture starts, each section taken warns, the final section triggers the cue, the capture ends
 * when it stops and is refreshed when it is reset. A burst of shots runs the same way (its start,
 * its shots, its final shot). Listeners subscribe for one id; the base's stats listeners register
 * for it too.
 */
using System;
using System.Collections.Generic;

internal sealed class EffectService
{
    public delegate void StartedHandler();
    public delegate void EndedHandler();
    public delegate void RefreshedHandler();
    public delegate void WarningHandler();
    public delegate void TriggeredHandler();

    public void SubscribeStarted(int id, StartedHandler handler) { Get(id).started += handler; }
    public void UnsubscribeStarted(int id, StartedHandler handler) { Get(id).started -= handler; }
    public void SubscribeEnded(int id, EndedHandler handler) { Get(id).ended += handler; }
    public void UnsubscribeEnded(int id, EndedHandler handler) { Get(id).ended -= handler; }
    public void SubscribeRefreshed(int id, RefreshedHandler handler) { Get(id).refreshed += handler; }
    public void UnsubscribeRefreshed(int id, RefreshedHandler handler) { Get(id).refreshed -= handler; }
    public void SubscribeWarning(int id, WarningHandler handler) { Get(id).warning += handler; }
    public void UnsubscribeWarning(int id, WarningHandler handler) { Get(id).warning -= handler; }
    public void SubscribeTriggered(int id, TriggeredHandler handler) { Get(id).triggered += handler; }
    public void UnsubscribeTriggered(int id, TriggeredHandler handler) { Get(id).triggered -= handler; }

    public void Register(int id, Action<float> statsListener)
    {
        Get(id).stats += statsListener;
    }

    /// <summary>
    /// Hands a base's state (its health share) to the stats listeners registered for the id.
    /// </summary>
    public void Play(int id, float baseHPPercentage)
    {
        Action<float> stats = Get(id).stats;
        if (stats != null)
            stats(baseHPPercentage);
    }

    public void StartBurst(int id, float shotCount)
    {
        Raise(Get(id).started);
    }

    public void PlayShot(int id)
    {
        Raise(Get(id).warning);
    }

    public void PlayFinalShot(int id)
    {
        Raise(Get(id).triggered);
    }

    public void OnCaptureStarted(int teamId)
    {
        Raise(Get(teamId).started);
    }

    public void OnSectionComplete(int teamId)
    {
        Raise(Get(teamId).warning);
    }

    public void OnFinalSectionComplete(int teamId)
    {
        Raise(Get(teamId).triggered);
    }

    public void OnCaptureStopped(int teamId)
    {
        Raise(Get(teamId).ended);
    }

    public void OnCaptureReset(int teamId)
    {
        Raise(Get(teamId).refreshed);
    }

    static void Raise(Delegate handlers)
    {
        if (handlers != null)
            handlers.DynamicInvoke();
    }

    Listeners Get(int id)
    {
        Listeners listeners;
        if (_listeners.TryGetValue(id, out listeners) == false)
        {
            listeners = new Listeners();
            _listeners.Add(id, listeners);
        }

        return listeners;
    }

    sealed class Listeners
    {
        public StartedHandler started;
        public EndedHandler ended;
        public RefreshedHandler refreshed;
        public WarningHandler warning;
        public TriggeredHandler triggered;
        public Action<float> stats;
    }

    readonly Dictionary<int, Listeners> _listeners = new Dictionary<int, Listeners>();
}
