/*
 * Holds a long in the typed-value hierarchy and converts numbers, booleans, enums and pointer
 * values into it. SetValue14 casts ulong, float and double explicitly and sends everything else to
 * Convert.ToInt64. Combine copies the other value's value type, then chooses a conversion from its
 * ValueKind descriptor. Clone copies both the number and the value type.
 */
using System;

sealed class LongValue : TypedValueBase
{
    public long GetLongValue()
    {
        return _value;
    }

    public void SetLongValue(long value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetLongValue();
    }

    public override void SetValue14(object value)
    {
        // These three are cast directly rather than through Convert.ToInt64. That call would throw
        // for a ulong above long.MaxValue and would round 2.7 to 3. Here ulong.MaxValue wraps to
        // -1, and 2.7 truncates to 2.
        if (value is ulong)
        {
            SetLongValue((long)(ulong)value);
            return;
        }
        if (value is float)
        {
            SetLongValue((long)(float)value);
            return;
        }
        if (value is double)
        {
            SetLongValue((long)(double)value);
            return;
        }

        // Convert.ToInt64 turns null into 0, parses numeric strings and throws OverflowException
        // for values outside the long range, such as a large decimal.
        SetLongValue(Convert.ToInt64(value));
    }

    public override TypedValueBase Clone()
    {
        LongValue copy = new LongValue();
        copy.SetLongValue(_value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Long;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is updated first, so it stays changed even if a conversion below throws.
        SetValueType(other.GetValueType());

        switch (other.ToDescriptor())
        {
            case ValueKind.Bool:
                // For a bool, Convert.ToByte yields 1 for true and 0 for false.
                SetLongValue(Convert.ToByte(((BooleanValue)other).GetValue()));
                break;
            case ValueKind.Byte:
                SetLongValue(((ByteValue)other).GetValue14());
                break;
            case ValueKind.Short:
                SetLongValue(((BoolItem)other).GetValue());
                break;
            case ValueKind.Int:
                SetLongValue(((IntValue)other).GetValue());
                break;
            case ValueKind.Char:
                SetLongValue(((CharValue)other).GetChar());
                break;
            case ValueKind.UShort:
                SetLongValue(((UShortValue)other).GetStoredValue());
                break;
            case ValueKind.UInt:
                SetLongValue(((UintValue)other).GetValue());
                break;
            case ValueKind.Long:
                SetLongValue(((LongValue)other).GetLongValue());
                break;
            case ValueKind.ULong:
                SetLongValue((long)((DoubleItem)other).GetValue());
                break;
            case ValueKind.Enum:
                // Convert.ToInt64 reads the enum's underlying integer, so a member worth 5 becomes
                // 5.
                SetLongValue(Convert.ToInt64(((EnumValue)other).GetEnumValue()));
                break;
            case ValueKind.Object:
                SetLongValue(Convert.ToInt64(((ObjectHandle)other).GetValue()));
                break;
            case ValueKind.IntPtr:
                SetLongValue((long)((IntPtrValue)other).GetValue());
                break;
            case ValueKind.UIntPtr:
                // Going through ulong first means a value above long.MaxValue keeps its bits and
                // becomes negative instead of failing.
                SetLongValue((long)(ulong)((UIntPtrValue)other).GetValue());
                break;
            case ValueKind.Float:
                SetLongValue((long)((FloatItem)other).GetValue());
                break;
            // Floating-point sources truncate toward zero, so -1.9 becomes -1, unlike the rounding
            // Convert.ToInt64 would apply.
            case ValueKind.Double:
                SetLongValue((long)((DoubleValue)other).GetDoubleValue());
                break;
            // Kinds without a case throw ArgumentOutOfRangeException. This switch accepts more
            // kinds than DoubleValue does, including Bool, Enum and both pointer kinds.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    long _value;
}
