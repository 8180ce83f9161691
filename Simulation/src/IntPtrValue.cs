using System;

/// <summary>
/// Holds a typed value as an IntPtr. SetValue14 and Combine convert any number to it with unchecked
/// casts; floats and doubles truncate toward zero.
/// </summary>
internal sealed class IntPtrValue : TypedValueBase
{
    IntPtr _value;

    public IntPtr GetValue()
    {
        return _value;
    }

    public void SetValue(IntPtr value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object actual)
    {
        if (actual is bool) SetValue((IntPtr)Convert.ToInt64(actual));
        else if (actual is char) SetValue((IntPtr)(int)(char)actual);
        else if (actual is float) SetValue((IntPtr)(long)(float)actual);
        else if (actual is double) SetValue((IntPtr)(long)(double)actual);
        else if (actual is ulong) SetValue((IntPtr)(long)(ulong)actual);
        else if (actual is IntPtr) SetValue((IntPtr)actual);
        else if (actual is UIntPtr) SetValue((IntPtr)(long)(ulong)(UIntPtr)actual);
        else if (actual is Enum || actual is IConvertible) SetValue((IntPtr)Convert.ToInt64(actual));
        else throw new ArgumentOutOfRangeException();
    }

    public override TypedValueBase Clone()
    {
        IntPtrValue clone = new IntPtrValue();
        clone.SetValue(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.IntPtr;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());
        SetValue14(other.GetValue15());
        return this;
    }
}
