using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Sends a GameObject to all listeners. A no-op handler is added first, so Notify works with no
/// subscribers.
/// </summary>
sealed class GameObjectNotifier
{
    Action<GameObject> listeners;

    public GameObjectNotifier()
    {
        listeners = Ignore;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddListener(Action<GameObject> observer)
    {
        listeners += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<GameObject> observer)
    {
        listeners -= observer;
    }

    public void Notify(GameObject orb)
    {
        listeners(orb);
    }

    static void Ignore(GameObject go)
    {
    }
}
