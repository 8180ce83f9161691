/*
 * Quit notifications fan out to subscribed handlers. When dependencies are injected, a GameObject
 * with a QuitListener component is created and given a reference back to this notifier. NotifyQuit
 * and InvokeQuitHandlers both run every subscribed handler.
 */
using System;
using UnityEngine;

internal sealed class QuitNotifier : IDependencyAware
{
    private Action onQuit = () => { };

    void IDependencyAware.OnDependenciesInjected()
    {
        // Each injection call creates a new GameObject; there is no guard against a second one.
        GameObject listenerObject = new GameObject(ResourceStrings.Lookup(-700079398));
        QuitListener listener = listenerObject.AddComponent<QuitListener>();
        listener.quitListenerManager = this;
    }

    public void NotifyQuit()
    {
        InvokeQuitHandlers();
    }

    public void InvokeQuitHandlers()
    {
        onQuit();
    }

    public void SubscribeQuit(Action handler)
    {
        onQuit += handler;
    }

    public void UnsubscribeQuit(Action handler)
    {
        onQuit -= handler;
    }
}
