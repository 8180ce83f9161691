using System;
using ExitGames.Client.Photon;

/// <summary>
/// Base of the social event handlers that hand one value on: the callback set by the factory and
/// the listeners added by the handler's owner each get what the handler dispatches.
/// </summary>
internal abstract class EventHandlerBase<T> : SocialEventHandlerBase, IEventHandler<T>
{
    Action<T> listeners;

    public void SetCompletionHandler(Action<T> handler)
    {
        listeners = handler;
    }

    protected void AddListener(Action<T> listener)
    {
        listeners += listener;
    }

    protected void Dispatch(T value)
    {
        if (listeners != null)
        {
            listeners(value);
        }
    }
}
