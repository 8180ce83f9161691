/*
 * Holds a double in the typed-value hierarchy and converts other typed values into it. Combine
 * copies the other value's value type, then switches on its ValueKind descriptor, casts it to the
 * class paired with that kind and widens the stored number to double. Clone makes a separate
 * object with the same number and value type.
 */
using System;

sealed class DoubleValue : TypedValueBase
{
    public double GetDoubleValue()
    {
        return _value;
    }

    public void SetDoubleValue(double value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetDoubleValue();
    }

    public override void SetValue14(object value)
    {
        SetDoubleValue(Convert.ToDouble(value));
    }

    public override TypedValueBase Clone()
    {
        DoubleValue copy = new DoubleValue();
        copy.SetDoubleValue(_value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Double;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type changes before the conversion, so it stays changed even if the switch
        // below throws.
        SetValueType(other.GetValueType());

        // Each case casts other to the class paired with its kind, so a descriptor that disagrees
        // with the object's class throws InvalidCastException.
        switch (other.ToDescriptor())
        {
            case ValueKind.Double:
                SetDoubleValue(((DoubleValue)other).GetDoubleValue());
                break;
            case ValueKind.Float:
                SetDoubleValue(((FloatItem)other).GetValue());
                break;
            case ValueKind.Byte:
                SetDoubleValue(((ByteValue)other).GetValue14());
                break;
            case ValueKind.Short:
                SetDoubleValue(((BoolItem)other).GetValue());
                break;
            case ValueKind.Int:
                SetDoubleValue(((IntValue)other).GetValue());
                break;
            case ValueKind.Long:
                SetDoubleValue(((LongValue)other).GetLongValue());
                break;
            case ValueKind.Char:
                SetDoubleValue(((CharValue)other).GetChar());
                break;
            case ValueKind.UShort:
                SetDoubleValue(((UShortValue)other).GetStoredValue());
                break;
            case ValueKind.UInt:
                SetDoubleValue(((UintValue)other).GetValue());
                break;
            case ValueKind.ULong:
                SetDoubleValue(((DoubleItem)other).GetValue());
                break;
            case ValueKind.Object:
                SetDoubleValue((double)((ObjectHandle)other).GetValue());
                break;
            // Kinds without a case here, such as Bool, Enum and the pointer kinds, throw
            // ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    double _value;
}
