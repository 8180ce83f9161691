using Mothership;
using System;

/// <summary>
/// Base for relays that pass an untyped payload to a subclass handler.
/// </summary>
internal abstract class ObjectEventRelay : IEventHandler2, IVoidListener
{
    public abstract int GetSubscriptionId();

    protected abstract void HandlePayload(object payload);

    public void Dispatch(object payload)
    {
        this.HandlePayload(payload);
    }

    public abstract void AddCompletedListener(Action listener);
}
