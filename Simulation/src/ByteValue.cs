/*
 * Stores a single byte within the typed value hierarchy and converts other values into it.
 * SetValue14 takes a boxed number and narrows it to a byte. Combine takes another typed value,
 * copies its value type and narrows its value to a byte. Clone copies both the byte and the value
 * type.
 */
using System;

internal sealed class ByteValue : TypedValueBase
{
    byte _value;

    public byte GetValue14()
    {
        return _value;
    }

    public void SetValue(byte value)
    {
        _value = value;
    }

    public override TypedValueBase Clone()
    {
        var copy = new ByteValue();
        copy.SetValue(_value);
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override object GetValue15()
    {
        return GetValue14();
    }

    public override void SetValue14(object value)
    {
        // Integer types are cast, which in the default unchecked context keeps the low eight bits,
        // so 300 becomes 44. Float and double are cast after their fraction is dropped. Any other
        // type goes through Convert.ToByte, which throws for values outside 0 to 255.
        if (value is short)
            SetValue((byte)(short)value);
        else if (value is int)
            SetValue((byte)(int)value);
        else if (value is long)
            SetValue((byte)(long)value);
        else if (value is ushort)
            SetValue((byte)(ushort)value);
        else if (value is uint)
            SetValue((byte)(uint)value);
        else if (value is ulong)
            SetValue((byte)(ulong)value);
        else if (value is float)
            SetValue((byte)(float)value);
        else if (value is double)
            SetValue((byte)(double)value);
        else
            SetValue(Convert.ToByte(value));
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Byte;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is taken from the other value before any conversion, so it changes even
        // when a cast below throws or the kind hits the default case.
        SetValueType(other.GetValueType());

        switch (other.ToDescriptor())
        {
            case ValueKind.Bool:
                // A bool becomes 1 or 0.
                SetValue(Convert.ToByte(((BooleanValue)other).GetValue()));
                break;
            case ValueKind.Byte:
                SetValue(((ByteValue)other).GetValue14());
                break;
            case ValueKind.SByte:
                SetValue((byte)((BoolItem)other).GetValue());
                break;
            case ValueKind.Int:
                SetValue((byte)((IntValue)other).GetValue());
                break;
            case ValueKind.Long:
                SetValue((byte)((LongValue)other).GetLongValue());
                break;
            case ValueKind.Char:
                SetValue((byte)((CharValue)other).GetChar());
                break;
            case ValueKind.Enum:
                // Enums are boxed and passed to Convert.ToByte, so a member whose value is outside
                // 0 to 255 throws instead of wrapping.
                SetValue(Convert.ToByte((object)((EnumValue)other).GetEnumValue()));
                break;
            case ValueKind.Double:
                SetValue((byte)((DoubleValue)other).GetDoubleValue());
                break;
            case ValueKind.Float:
                SetValue((byte)((FloatItem)other).GetValue());
                break;
            case ValueKind.IntPtr:
                SetValue((byte)(int)((IntPtrValue)other).GetValue());
                break;
            case ValueKind.UIntPtr:
                SetValue((byte)(uint)((UIntPtrValue)other).GetValue());
                break;
            case ValueKind.UShort:
                SetValue((byte)((UShortValue)other).GetStoredValue());
                break;
            case ValueKind.UInt:
                SetValue((byte)((UintValue)other).GetValue());
                break;
            case ValueKind.ULong:
                SetValue((byte)((DoubleItem)other).GetValue());
                break;
            case ValueKind.Object:
                // Object values go through Convert.ToByte, so anything that cannot convert to a
                // byte throws.
                SetValue(Convert.ToByte(((ObjectHandle)other).GetValue()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}
