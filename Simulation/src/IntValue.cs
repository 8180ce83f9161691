/*
 * Typed value holding an int. SetValue14 converts boxed numbers, and Combine copies another typed
 * value's content and value type into this instance according to that value's descriptor. Explicit
 * casts (uint, ulong, float, double and several Combine cases) truncate or wrap silently in the
 * default unchecked context, while Convert.ToInt32 rounds and throws OverflowException when out of
 * range. Example: a float of 2.7 becomes 2 through the cast, but Convert.ToInt32(2.7) gives 3.
 */
using System;

internal sealed class IntValue : TypedValueBase
{
    private int intValue;

    public int GetValue()
    {
        return intValue;
    }

    public void SetValue(int newValue)
    {
        intValue = newValue;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object newValue)
    {
        // Unboxing needs the exact type, so each numeric type gets its own branch; casting a boxed
        // long straight to int would throw InvalidCastException.
        if (newValue is long)
        {
            SetValue((int)(long)newValue);
            return;
        }

        if (newValue is ushort)
        {
            SetValue((ushort)newValue);
            return;
        }

        if (newValue is uint)
        {
            // Wraps in the default unchecked context: a uint of 4294967295 becomes -1.
            SetValue((int)(uint)newValue);
            return;
        }

        if (newValue is ulong)
        {
            SetValue((int)(ulong)newValue);
            return;
        }

        // Float and double are cast, not passed to Convert, so they truncate toward zero instead
        // of rounding.
        if (newValue is float)
        {
            SetValue((int)(float)newValue);
            return;
        }

        if (newValue is double)
        {
            SetValue((int)(double)newValue);
            return;
        }

        // Other types, such as int, short, byte, bool or a numeric string, go through
        // Convert.ToInt32. A null becomes 0, and an unparsable string throws FormatException.
        SetValue(Convert.ToInt32(newValue));
    }

    public override TypedValueBase Clone()
    {
        IntValue clone = new IntValue();
        clone.SetValue(intValue);
        // The copy keeps the value type as well as the number.
        clone.SetValueType(GetValueType());
        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Int;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // Combine mutates and returns this instance. It adopts the other value's type first, then
        // its content.
        SetValueType(other.GetValueType());

        switch (other.ToDescriptor())
        {
            case ValueKind.Boolean:
                // A boolean maps to 1 for true and 0 for false.
                SetValue(Convert.ToByte(((BooleanValue)other).GetValue()));
                break;
            case ValueKind.Byte:
                SetValue(((ByteValue)other).GetValue14());
                break;
            case ValueKind.SByte:
                SetValue(((BoolItem)other).GetValue());
                break;
            case ValueKind.Int:
                SetValue(((IntValue)other).GetValue());
                break;
            case ValueKind.Char:
                SetValue(((CharValue)other).GetChar());
                break;
            case ValueKind.UShort:
                SetValue(((UShortValue)other).GetStoredValue());
                break;
            case ValueKind.Long:
                // Unlike the cast cases, this throws OverflowException when the long does not fit
                // in an int.
                SetValue(Convert.ToInt32(((LongValue)other).GetLongValue()));
                break;
            case ValueKind.Enum:
                SetValue(Convert.ToInt32(((EnumValue)other).GetEnumValue()));
                break;
            case ValueKind.Object:
                SetValue(Convert.ToInt32(((ObjectHandle)other).GetValue()));
                break;
            case ValueKind.IntPtr:
                SetValue((int)((IntPtrValue)other).GetValue());
                break;
            case ValueKind.UIntPtr:
                SetValue((int)(uint)((UIntPtrValue)other).GetValue());
                break;
            case ValueKind.Float:
                SetValue((int)((FloatItem)other).GetValue());
                break;
            case ValueKind.Double:
                SetValue((int)((DoubleValue)other).GetDoubleValue());
                break;
            case ValueKind.ULong:
                SetValue((int)((DoubleItem)other).GetValue());
                break;
            case ValueKind.UInt:
                SetValue((int)((UintValue)other).GetValue());
                break;
            default:
                // Any descriptor without a case above is rejected with an exception.
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
