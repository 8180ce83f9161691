/*
 * Base for Photon event handlers. GetByteCode reports the subclass's event code, and HandleEvent
 * passes the event as EventData to ParseMessage. The subclass reports its result through
 * NotifyCompletion.
 */
using System;
using ExitGames.Client.Photon;

internal abstract class CallbackTask<T> : IEventRegistrant, IEventHandler<T>, IEventCallback<T>, IEventHandler2
{
    private Action<T> completionHandler;

    protected CallbackTask()
    {
    }

    public abstract int GetEventCode();

    protected abstract void ParseMessage(EventData eventData);

    public override int GetByteCode()
    {
        return GetEventCode();
    }

    public override void HandleEvent(object eventObject)
    {
        ParseMessage(eventObject as EventData);
    }

    public void SetCompletionHandler(Action<T> handler)
    {
        completionHandler = handler;
    }

    protected void NotifyCompletion(T value)
    {
        // SetCompletionHandler must run first, since invoking an unset handler throws
        // NullReferenceException.
        completionHandler(value);
    }
}
