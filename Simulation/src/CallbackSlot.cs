/*
 * Holds a uint value and a uint listener as a mutable struct, so changes made through a copy do
 * not reach the original.
 */
using System;

struct CallbackSlot
{
    uint _value;
    Action<uint> _listener;

    public uint GetValue()
    {
        return _value;
    }

    public void SetValue(uint value)
    {
        _value = value;
    }

    public Action<uint> GetListener()
    {
        return _listener;
    }

    public void SetListener(Action<uint> listener)
    {
        _listener = listener;
    }
}
