using Mothership;
using System;

/// <summary>
/// Base for relays that pass an untyped payload to a subclass handler.
/// </summary>
internal abstract class ObjectEventRelay : IEventHandler2, IVoidListener
{
    public abstract int GetSubscriptionId();

    protected abstract void __n0b1b25ca3090aa04eacaf903(object payload);

    public void Dispatch(object payload)
    {
        this.__n0b1b25ca3090aa04eacaf903(payload);
    }

    public abstract void AddCompletedListener(Action listener);
}
