/*
 * Wraps Action<T> callbacks in IEventHandler<T> listeners and unbinds them one at a time or all
 * together.
 */
using System;
using Svelto.ServiceLayer;

internal interface FriendEventRegistry
{
    TListener Bind<TListener, T>(Action<T> p0) where TListener : IEventHandler<T>;

    void Unbind(IEventHandler2 p0);

    void UnbindAll();
}
