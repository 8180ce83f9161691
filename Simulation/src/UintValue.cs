using System;

internal sealed class UintValue : TypedValueBase
{
    private uint storedValue;

    public UintValue()
    {
    }

    public uint GetValue()
    {
        return this.storedValue;
    }

    public void SetValue(uint value)
    {
        this.storedValue = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue15()
    {
        return this.GetValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue14(object value)
    {
        // Integer casts here are unchecked, so negatives wrap. For example, -1 becomes 4294967295.
        // Float and double values are truncated toward zero, so 3.9 becomes 3.
        if (value is short)
        {
            this.SetValue((uint)((short)value));
        }
        else if (value is int)
        {
            this.SetValue((uint)((int)value));
        }
        else if (value is long)
        {
            this.SetValue((uint)((long)value));
        }
        else if (value is ulong)
        {
            this.SetValue((uint)((ulong)value));
        }
        else if (value is float)
        {
            this.SetValue((uint)((float)value));
        }
        else if (value is double)
        {
            this.SetValue((uint)((double)value));
        }
        else
        {
            // Other types go through Convert.ToUInt32, which throws on out-of-range or
            // non-convertible values, unlike the casts above.
            this.SetValue(System.Convert.ToUInt32(value));
        }
    }

    /// <summary>
    /// The clone is independent: it copies both the value and the value type.
    /// </summary>
    public override TypedValueBase Clone()
    {
        UintValue copy = new UintValue();
        copy.SetValue(this.storedValue);
        copy.SetValueType(this.GetValueType());
        return copy;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind ToDescriptor()
    {
        return ValueKind.UInt;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        // The value type is copied from the other value before its content, and is overwritten
        // even if the switch then throws.
        this.SetValueType(other.GetValueType());
        switch (other.ToDescriptor())
        {
        case ValueKind.Bool:
            // A boolean becomes 1 or 0.
            this.SetValue(System.Convert.ToByte(((BooleanValue)other).GetValue()));
            break;
        case ValueKind.Byte:
            this.SetValue(((ByteValue)other).GetValue14());
            break;
        case ValueKind.SByte:
            this.SetValue((uint)((BoolItem)other).GetValue());
            break;
        case ValueKind.Int:
            this.SetValue((uint)((IntValue)other).GetValue());
            break;
        case ValueKind.Char:
            this.SetValue((uint)((CharValue)other).GetChar());
            break;
        case ValueKind.UShort:
            this.SetValue(((UShortValue)other).GetStoredValue());
            break;
        case ValueKind.UInt:
            this.SetValue(((UintValue)other).GetValue());
            break;
        case ValueKind.Long:
            this.SetValue((uint)((LongValue)other).GetLongValue());
            break;
        case ValueKind.ULong:
            this.SetValue((uint)((DoubleItem)other).GetValue());
            break;
        case ValueKind.Enum:
            this.SetValue(System.Convert.ToUInt32((object)((EnumValue)other).GetEnumValue()));
            break;
        case ValueKind.Object:
            this.SetValue(System.Convert.ToUInt32(((ObjectHandle)other).GetValue()));
            break;
        case ValueKind.IntPtr:
            this.SetValue((uint)(int)((IntPtrValue)other).GetValue());
            break;
        case ValueKind.UIntPtr:
            this.SetValue((uint)((UIntPtrValue)other).GetValue());
            break;
        case ValueKind.Float:
            this.SetValue((uint)((FloatItem)other).GetValue());
            break;
        case ValueKind.Double:
            this.SetValue((uint)((DoubleValue)other).GetDoubleValue());
            break;
        default:
            // Any kind not listed throws here.
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
