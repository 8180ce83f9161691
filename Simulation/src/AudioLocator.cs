using System;
using System.Collections.Generic;

/// <summary>
/// The battle's hit-event bus: shot engines dispatch what they hit, and the weapon effects engines
/// listen through their ActionHub. Handlers are kept per dispatched type.
/// </summary>
internal sealed class AudioLocator
{
    readonly Dictionary<Type, Delegate> _handlers = new Dictionary<Type, Delegate>();

    public void Dispatch<T>(ref T info)
    {
        Delegate handler;
        if (_handlers.TryGetValue(typeof(T), out handler) && handler != null)
        {
            ((Action<T>)handler)(info);
        }
    }

    internal void Add<T>(Action<T> action)
    {
        Delegate handler;
        _handlers.TryGetValue(typeof(T), out handler);
        _handlers[typeof(T)] = Delegate.Combine(handler, action);
    }

    internal void Remove<T>(Action<T> action)
    {
        Delegate handler;
        if (_handlers.TryGetValue(typeof(T), out handler))
        {
            _handlers[typeof(T)] = Delegate.Remove(handler, action);
        }
    }
}
