using System;

internal abstract class ActionSourceBase<Ta> : IEventRegistrant, IEventHandler<Ta>, IEventHandler2
{
    Action<Ta> callback;

    public void SetCompletionHandler(Action<Ta> value)
    {
        callback = value;
    }

    protected void InvokeCallback(Ta result)
    {
        // Throws if no callback has been set.
        callback(result);
    }
}
