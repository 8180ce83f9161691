using System;

/// <summary>
/// Base of the chat event handlers that hand one value on: the callback set by the factory and
/// the listeners added by the handler's owner each get what the handler dispatches.
/// </summary>
internal abstract class ChatEventHandlerBase<T> : ChatEventBase, IEventHandler<T>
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
