/*
 * Holds a typed value as an sbyte. SetValue14 narrows any boxed number to it, and Combine copies
 * another typed value after switching on that value's descriptor. Clone copies both the value and
 * its value type.
 */
using System;

internal sealed class CharItem : TypedValueBase
{
    sbyte _value;

    public CharItem()
    {}

    public sbyte GetValue()
    {
        return _value;
    }

    public void SetValue(sbyte value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object actual)
    {
        // Integer casts are unchecked by default and keep only the low byte, so 200 becomes -56
        // and 300 becomes 44. Float and double are truncated toward zero, so 3.9 becomes 3. A
        // boxed sbyte or any other type goes to Convert.ToSByte, which throws OverflowException
        // when the value is out of range.
        if (actual is byte) SetValue((sbyte) (byte) actual);
        else if (actual is Int16) SetValue((sbyte) (Int16) actual);
        else if (actual is Int32) SetValue((sbyte) (Int32) actual);
        else if (actual is Int64) SetValue((sbyte) (Int64) actual);
        else if (actual is UInt16) SetValue((sbyte) (UInt16) actual);
        else if (actual is UInt32) SetValue((sbyte) (UInt32) actual);
        else if (actual is UInt64) SetValue((sbyte) (UInt64) actual);
        else if (actual is float) SetValue((sbyte) (float) actual);
        else if (actual is double) SetValue((sbyte) (double) actual);
        else SetValue(Convert.ToSByte(actual));
    }

    public override TypedValueBase Clone()
    {
        CharItem clone = new CharItem();

        clone.SetValue(_value);
        clone.SetValueType(GetValueType());

        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.SByte;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is copied before the switch, so even when the default case throws, this
        // item already carries other's value type.
        SetValueType(other.GetValueType());
        switch (other.ToDescriptor())
        {
            case ValueKind.Bool:
                // Convert.ToSByte maps true to 1 and false to 0.
                SetValue(Convert.ToSByte((other as BooleanValue).GetValue()));
                break;
            case ValueKind.SByte:
                SetValue((other as CharItem).GetValue());
                break;
            case ValueKind.Enum:
                // Going through Convert rather than a cast means an out-of-range value throws
                // OverflowException instead of wrapping. The Object case below works the same way.
                SetValue(Convert.ToSByte((object) (other as EnumValue).GetEnumValue()));
                break;
            case ValueKind.Byte:
                SetValue((sbyte) (other as ByteValue).GetValue14());
                break;
            case ValueKind.Short:
                SetValue((sbyte) (other as BoolItem).GetValue());
                break;
            case ValueKind.Int:
                SetValue((sbyte) (other as IntValue).GetValue());
                break;
            case ValueKind.UShort:
                SetValue((sbyte) (other as UShortValue).GetStoredValue());
                break;
            case ValueKind.UInt:
                SetValue((sbyte) (other as UintValue).GetValue());
                break;
            case ValueKind.Long:
                SetValue((sbyte) (other as LongValue).GetLongValue());
                break;
            case ValueKind.ULong:
                SetValue((sbyte) (other as DoubleItem).GetValue());
                break;
            case ValueKind.Object:
                SetValue(Convert.ToSByte((other as ObjectHandle).GetValue()));
                break;
            case ValueKind.IntPtr:
                SetValue((sbyte) (int) (other as IntPtrValue).GetValue());
                break;
            case ValueKind.Float:
                SetValue((sbyte) (other as FloatItem).GetValue());
                break;
            case ValueKind.Double:
                SetValue((sbyte) (other as DoubleValue).GetDoubleValue());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Combine returns this same instance after changing it, not a copy.
        return this;
    }
}
