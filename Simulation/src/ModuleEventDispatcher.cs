/*
 * Multicast event for pairs of module type and value. Handlers are added and removed under a lock
 * on the instance, and Dispatch calls each one in turn.
 */
using System;
using UnityEngine;

internal sealed class ModuleEventDispatcher
{
    /// <summary>
    /// The empty starting lambda keeps the delegate non-null, so Dispatch can be called with no
    /// handlers added.
    /// </summary>
    System.Action<ModuleType, int> handlers = (moduleType, value) =>
    {
    };

    public ModuleEventDispatcher()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddHandler(System.Action<ModuleType, int> handler)
    {
        handlers += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveHandler(System.Action<ModuleType, int> handler)
    {
        handlers -= handler;
    }

    public void Dispatch(ModuleType moduleType, int value)
    {
        handlers(moduleType, value);
    }
}
