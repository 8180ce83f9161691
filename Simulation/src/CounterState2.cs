/*
 * Holds an integer counter for a typed value whose descriptor is always Counter. Combine
 * overwrites this counter with the other's, and Clone copies both the counter and the value type.
 */
using System;

internal sealed class CounterState2 : UnsupportedDispatchBase
{
    int _counter;

    public int GetCounter()
    {
        return _counter;
    }

    public void SetCounter(int counter)
    {
        _counter = counter;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Counter;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is copied before the descriptor check, so when an argument that is not a
        // counter throws, this instance has already taken that argument's value type.
        SetValueType(other.GetValueType());

        if (other.ToDescriptor() == ValueKind.Counter)
            SetCounter(((CounterState2)other).GetCounter());
        else
            throw new ArgumentOutOfRangeException();

        return this;
    }

    public override TypedValueBase Clone()
    {
        CounterState2 copy = new CounterState2();
        copy.SetCounter(_counter);
        copy.SetValueType(GetValueType());
        return copy;
    }
}
