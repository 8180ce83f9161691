/*
 * Holds a typed value as a float. SetValue14 converts any boxed input with Convert.ToSingle, and
 * Combine takes another typed value's number by switching on its descriptor. Clone copies both the
 * value and its value type.
 */
using System;

internal sealed class FloatItem : TypedValueBase
{
    float _value;

    public FloatItem()
    {}

    public float GetValue()
    {
        return _value;
    }

    public void SetValue(float value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object actual)
    {
        // Convert.ToSingle accepts any IConvertible, so numeric strings are parsed and null gives
        // 0, while unsupported types throw InvalidCastException.
        SetValue(Convert.ToSingle(actual));
    }

    public override TypedValueBase Clone()
    {
        FloatItem clone = new FloatItem();

        clone.SetValue(_value);
        clone.SetValueType(GetValueType());

        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Float;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());

        // Unlike CharItem, this switch has no Bool or IntPtr case. Those descriptors reach the
        // default and throw after the value type has already been copied.
        switch (other.ToDescriptor())
        {
            case ValueKind.Float:
                SetValue((other as FloatItem).GetValue());
                break;
            case ValueKind.Byte:
                SetValue((other as ByteValue).GetValue14());
                break;
            case ValueKind.Short:
                SetValue((other as BoolItem).GetValue());
                break;
            case ValueKind.Int:
                // Int and long convert implicitly, but large magnitudes lose precision to float's
                // 24-bit mantissa, so 16777217 becomes 16777216.
                SetValue((other as IntValue).GetValue());
                break;
            case ValueKind.Long:
                SetValue((other as LongValue).GetLongValue());
                break;
            case ValueKind.SByte:
                SetValue((other as CharItem).GetValue());
                break;
            case ValueKind.UShort:
                SetValue((other as UShortValue).GetStoredValue());
                break;
            case ValueKind.UInt:
                SetValue((float)(other as UintValue).GetValue());
                break;
            case ValueKind.ULong:
                SetValue((float)(other as DoubleItem).GetValue());
                break;
            case ValueKind.Double:
                SetValue((float)(other as DoubleValue).GetDoubleValue());
                break;
            case ValueKind.Enum:
                SetValue(Convert.ToSingle((object)(other as EnumValue).GetEnumValue()));
                break;
            case ValueKind.Object:
                SetValue((float)(other as ObjectHandle).GetValue());
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
