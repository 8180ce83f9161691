using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Base of the radar's event sources: the int-keyed level, name and count events, which the indexed
/// source adds its slot events to (the Pit's leaderboard commands take the int event source as the
/// indexed one). Each raise checks for null, so raising with no listeners does nothing.
/// </summary>
internal abstract class RadarEventBase : IIntEventSource
{
    Action<int> _onLevel;
    Action<int, string> _onName;
    Action<int, int> _onCount;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLevelListener(Action<int> listener)
    {
        _onLevel += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLevelListener(Action<int> listener)
    {
        _onLevel -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddNameListener(Action<int, string> listener)
    {
        _onName += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveNameListener(Action<int, string> listener)
    {
        _onName -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCountListener(Action<int, int> listener)
    {
        _onCount += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCountListener(Action<int, int> listener)
    {
        _onCount -= listener;
    }

    public void UpdateCount(int id, int count)
    {
        if (_onCount != null)
            _onCount(id, count);
    }
}
