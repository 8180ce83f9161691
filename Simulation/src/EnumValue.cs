/*
 * Wraps a non-null Enum, and the enum type of the current value decides how anything is converted
 * into it. SetValue14 parses the argument's string form against that type. Combine copies the
 * other value's value type, then turns integral kinds, and enums of any type, into a value of the
 * current enum through Enum.ToObject. Clone wraps the same boxed enum in a new object with the
 * same value type.
 */
using System;

sealed class EnumValue : TypedValueBase
{
    public EnumValue(Enum value)
    {
        // Null is rejected because SetValue14 and Combine both read the enum type from the stored
        // value.
        if (value == null)
            throw new ArgumentException();

        _value = value;
    }

    public Enum GetEnumValue()
    {
        return _value;
    }

    public void SetEnumValue(Enum value)
    {
        if (value == null)
            throw new ArgumentException();

        _value = value;
    }

    public override object GetValue15()
    {
        return GetEnumValue();
    }

    public override void SetValue14(object value)
    {
        // Enum.Parse accepts a member name or a numeric string, so "2" gives the value 2 even when
        // no member has it. An unknown name throws ArgumentException, and a null argument fails at
        // ToString.
        SetEnumValue((Enum)Enum.Parse(GetEnumValue().GetType(), value.ToString()));
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Enum;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());

        // Read once before the switch, so every branch converts into the enum type currently held,
        // never into the type of other.
        Type enumType = _value.GetType();

        switch (other.ToDescriptor())
        {
            case ValueKind.Enum:
                Enum source = ((EnumValue)other).GetEnumValue();
                // An enum of the same type is stored unchanged. One of another type is converted
                // through its underlying number, so a member worth 3 there becomes whatever 3
                // means here.
                if (source.GetType() == enumType)
                    SetEnumValue(source);
                else
                    SetEnumValue((Enum)Enum.ToObject(enumType, (object)source));
                break;
            case ValueKind.Short:
                // Enum.ToObject does not check that the number is defined, so 42 becomes an
                // unnamed value of the enum instead of an error.
                SetEnumValue((Enum)Enum.ToObject(enumType, ((BoolItem)other).GetValue()));
                break;
            case ValueKind.Int:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((IntValue)other).GetValue()));
                break;
            case ValueKind.Long:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((LongValue)other).GetLongValue()));
                break;
            case ValueKind.UShort:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((UShortValue)other).GetStoredValue()));
                break;
            case ValueKind.UInt:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((UintValue)other).GetValue()));
                break;
            case ValueKind.ULong:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((DoubleItem)other).GetValue()));
                break;
            case ValueKind.Char:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((CharValue)other).GetChar()));
                break;
            case ValueKind.Byte:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((ByteValue)other).GetValue14()));
                break;
            case ValueKind.Object:
                SetEnumValue((Enum)Enum.ToObject(enumType, ((ObjectHandle)other).GetValue()));
                break;
            // Bool, Float, Double and any other kind without a case throw
            // ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override TypedValueBase Clone()
    {
        // Sharing the boxed enum is harmless because a boxed enum cannot be changed in place, and
        // the setter replaces the reference.
        EnumValue copy = new EnumValue(_value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    Enum _value;
}
