using System;

/// <summary>
/// Holds a typed value as a short. SetValue14 and Combine narrow any number to it with unchecked
/// casts; floats and doubles truncate toward zero.
/// </summary>
internal sealed class BoolItem : TypedValueBase
{
    short _value;

    public short GetValue()
    {
        return _value;
    }

    public void SetValue(short value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object actual)
    {
        if (actual is bool) SetValue(Convert.ToInt16(actual));
        else if (actual is char) SetValue((short)(char)actual);
        else if (actual is float) SetValue((short)(float)actual);
        else if (actual is double) SetValue((short)(double)actual);
        else if (actual is ulong) SetValue((short)(ulong)actual);
        else if (actual is IntPtr) SetValue((short)(IntPtr)actual);
        else if (actual is UIntPtr) SetValue((short)(UIntPtr)actual);
        else if (actual is Enum || actual is IConvertible) SetValue((short)Convert.ToInt64(actual));
        else throw new ArgumentOutOfRangeException();
    }

    public override TypedValueBase Clone()
    {
        BoolItem clone = new BoolItem();
        clone.SetValue(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Short;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());
        SetValue14(other.GetValue15());
        return this;
    }
}
