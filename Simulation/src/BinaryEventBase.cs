using System;

/// <summary>
/// Dispatch calls the handler directly, so SetHandler must be called before any event is dispatched
/// or it throws.
/// </summary>
internal abstract class BinaryEventBase<T0, T1> : SocialEventHandlerBase
{
    Action<T0, T1> _handler;

    protected BinaryEventBase() { }

    public void SetHandler(Action<T0, T1> handler)
    {
        _handler = handler;
    }
    protected void Dispatch(T0 first, T1 second)
    {
        _handler(first, second);
    }
}
