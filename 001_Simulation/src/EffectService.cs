/*
 * Per machine (or team), the events of a timed battle effect that the music and cues follow: it
 * starts (a burst begins), is triggered (each shot), ends (the final shot), is refreshed, and
 * warns (a capture of the team's base starts). Listeners subscribe for one id.
 */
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

    public void StartBurst(int id, float shotCount)
    {
        Listeners listeners = Get(id);
        if (listeners.started != null)
            listeners.started();
    }

    public void PlayShot(int id)
    {
        Listeners listeners = Get(id);
        if (listeners.triggered != null)
            listeners.triggered();
    }

    public void PlayFinalShot(int id)
    {
        PlayShot(id);
        Listeners listeners = Get(id);
        if (listeners.ended != null)
            listeners.ended();
    }

    public void OnCaptureStarted(int teamId)
    {
        Listeners listeners = Get(teamId);
        if (listeners.warning != null)
            listeners.warning();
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
    }

    readonly Dictionary<int, Listeners> _listeners = new Dictionary<int, Listeners>();
}
