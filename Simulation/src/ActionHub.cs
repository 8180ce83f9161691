using System;

/// <summary>
/// One listener's handle on the battle's hit-event bus (AudioLocator): adds and removes its
/// handlers per event type.
/// </summary>
internal sealed class ActionHub
{
    readonly AudioLocator _bus;

    public ActionHub(AudioLocator bus)
    {
        _bus = bus;
    }

    public void AddAction<T>(Action<T> action)
    {
        _bus.Add(action);
    }

    public void RemoveAction<T>(Action<T> action)
    {
        _bus.Remove(action);
    }
}
