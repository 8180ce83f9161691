using System;
using ExitGames.Client.Photon;

internal abstract class ActionSourceBase<Ta> : IEventRegistrant, IEventHandler<Ta>, IEventHandler2
{
    Action<Ta> callback;

    public void SetCompletionHandler(Action<Ta> value)
    {
        callback = value;
    }

    public abstract int GetEventCode();

    protected abstract void HandleEventData(EventData eventData);

    public override int GetByteCode()
    {
        return GetEventCode();
    }

    public override void HandleEvent(object eventObject)
    {
        HandleEventData(eventObject as EventData);
    }

    protected void InvokeCallback(Ta result)
    {
        // Throws if no callback has been set.
        callback(result);
    }
}
