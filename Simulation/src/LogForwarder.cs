/*
 * Relays messages from two injected social sources to four listener lists. Platoon id events go to
 * error listeners, invites to debug listeners, friend updates to info listeners and friend status
 * changes to warning listeners. The subscriptions are made once dependencies are injected and
 * removed on framework destruction, skipping any source that is null by then. Adding and removing
 * listeners share one lock.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class LogForwarder : IDependencyAware, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Each list starts as an empty delegate, so the Forward methods can invoke it without a null
    /// check.
    /// </summary>
    Action<string> _onInfo = delegate
    {
    };

    Action<string> _onWarning = delegate
    {
    };

    Action<string> _onError = delegate
    {
    };

    Action<string> _onDebug = delegate
    {
    };

    /// <summary>
    /// This single lock object serialises adds and removes across all four lists.
    /// </summary>
    readonly object _listenersLock = new object();

    [Inject]
    public PlatoonController ErrorReporter
    {
        private get; set;
    }

    [Inject]
    public FriendsManager MessageBus
    {
        private get; set;
    }

    public void AddInfoListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onInfo += listener;
        }
    }

    /// <summary>
    /// Removing a listener that was never added leaves the list unchanged.
    /// </summary>
    public void RemoveInfoListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onInfo -= listener;
        }
    }

    public void AddWarningListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onWarning += listener;
        }
    }

    public void RemoveWarningListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onWarning -= listener;
        }
    }

    public void AddErrorListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onError += listener;
        }
    }

    public void RemoveErrorListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onError -= listener;
        }
    }

    public void AddDebugListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onDebug += listener;
        }
    }

    public void RemoveDebugListener(Action<string> listener)
    {
        lock(_listenersLock)
        {
            _onDebug -= listener;
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        ErrorReporter.AddPlatoonIdListener(ForwardError);
        ErrorReporter.AddInviteListener(ForwardDebug);
        MessageBus.AddFriendUpdatedHandler(ForwardInfo);
        MessageBus.AddFriendStatusHandler(ForwardWarning);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if(ErrorReporter != null)
        {
            ErrorReporter.RemovePlatoonIdListener(ForwardError);
            ErrorReporter.RemoveInviteListener(ForwardDebug);
        }

        if(MessageBus != null)
        {
            MessageBus.RemoveFriendUpdatedHandler(ForwardInfo);
            MessageBus.RemoveFriendStatusHandler(ForwardWarning);
        }
    }

    /// <summary>
    /// Removal on destruction works because a delegate made from the same method on the same
    /// instance compares equal to the one that was added.
    /// </summary>
    void ForwardInfo(string message)
    {
        _onInfo(message);
    }

    void ForwardWarning(string message)
    {
        _onWarning(message);
    }

    void ForwardError(string message)
    {
        _onError(message);
    }

    void ForwardDebug(string message)
    {
        _onDebug(message);
    }
}
