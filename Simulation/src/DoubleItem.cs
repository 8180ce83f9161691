using System;

/// <summary>
/// Holds a typed value as a ulong. SetValue14 and Combine convert any number to it with unchecked
/// casts; floats and doubles truncate toward zero.
/// </summary>
internal sealed class DoubleItem : TypedValueBase
{
    ulong _value;

    public ulong GetValue()
    {
        return _value;
    }

    public void SetValue(ulong value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object actual)
    {
        if (actual is bool) SetValue(Convert.ToUInt64(actual));
        else if (actual is char) SetValue((ulong)(char)actual);
        else if (actual is float) SetValue((ulong)(float)actual);
        else if (actual is double) SetValue((ulong)(double)actual);
        else if (actual is ulong) SetValue((ulong)actual);
        else if (actual is IntPtr) SetValue((ulong)(IntPtr)actual);
        else if (actual is UIntPtr) SetValue((ulong)(UIntPtr)actual);
        else if (actual is Enum || actual is IConvertible) SetValue((ulong)Convert.ToInt64(actual));
        else throw new ArgumentOutOfRangeException();
    }

    public override TypedValueBase Clone()
    {
        DoubleItem clone = new DoubleItem();
        clone.SetValue(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.ULong;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());
        SetValue14(other.GetValue15());
        return this;
    }
}
