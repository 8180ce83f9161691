/*
 * Tells its listeners when a team's fusion shield goes up or down: the team's id and whether the
 * shield is now active. AddListener adds a listener and RemoveListener removes it; SetShieldState is what the
 * battle's shield handlers call when the server reports a shield change.
 */
using System;

internal sealed class ShieldEventSource
{
    Action<int, bool> _listeners;

    public void AddListener(Action<int, bool> listener)
    {
        _listeners += listener;
    }

    public void RemoveListener(Action<int, bool> listener)
    {
        _listeners -= listener;
    }

    public void SetShieldState(int id, bool isActive)
    {
        if (_listeners != null)
            _listeners(id, isActive);
    }
}
