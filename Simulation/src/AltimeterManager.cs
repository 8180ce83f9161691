using System;

/// <summary>
/// Tells the battle's listeners that the server has synced the game state (the game time message):
/// buffs are re-applied, timers recalculated, the player name fetched. Callers add their listener
/// under several names; all of them are this one notification, raised by Reset.
/// </summary>
internal sealed class AltimeterManager
{
    event Action onReset;

    public void AddListener(Action listener) { onReset += listener; }
    public void RemoveListener(Action listener) { onReset -= listener; }
    public void Subscribe(Action listener) { onReset += listener; }
    public void Unsubscribe(Action listener) { onReset -= listener; }
    public void AddReadyListener(Action listener) { onReset += listener; }
    public void RemoveReadyListener(Action listener) { onReset -= listener; }
    public void AddStartListener(Action listener) { onReset += listener; }
    public void RegisterTick(Action listener) { onReset += listener; }
    public void AddResetListener(Action listener) { onReset += listener; }
    public void RemoveResetListener(Action listener) { onReset -= listener; }

    public void Reset()
    {
        if (onReset != null) onReset();
    }
}
