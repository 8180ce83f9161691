/*
 * Wraps a UIntPtr as a typed value. Clone copies both the value and the value type, and the boxed
 * accessors read and write through an object. Combine takes the other value's type, converts its
 * payload according to its descriptor and returns this instance. Any descriptor not listed throws
 * ArgumentOutOfRangeException.
 */
using System;

internal sealed class UIntPtrValue : TypedValueBase
{
	private UIntPtr value;

	public UIntPtr GetValue()
	{
		return value;
	}

	public void SetValue(UIntPtr newValue)
	{
		value = newValue;
	}

	public override TypedValueBase Clone()
	{
		UIntPtrValue copy = new UIntPtrValue();
		copy.SetValue(value);
		copy.SetValueType(GetValueType());
		return copy;
	}

	public override object GetValue15()
	{
		return GetValue();
	}

	public override void SetValue14(object newValue)
	{
		// The unboxing cast needs a boxed UIntPtr; any other boxed type throws
		// InvalidCastException.
		SetValue((UIntPtr)newValue);
	}

	public override ValueKind ToDescriptor()
	{
		return ValueKind.UIntPtr;
	}

	public override TypedValueBase Combine(TypedValueBase other)
	{
		SetValueType(other.GetValueType());
		switch (other.ToDescriptor())
		{
		case ValueKind.UIntPtr:
			SetValue(((UIntPtrValue)other).GetValue());
			break;
		case ValueKind.Byte:
			SetValue((UIntPtr)(uint)((ByteValue)other).GetValue14());
			break;
		case ValueKind.Int:
			// Goes through ulong, so negatives wrap: -1 becomes 18446744073709551615. In a 32-bit
			// process, converting a ulong above uint.MaxValue to UIntPtr throws OverflowException.
			SetValue((UIntPtr)(ulong)((IntValue)other).GetValue());
			break;
		case ValueKind.UShort:
			SetValue((UIntPtr)(uint)((UShortValue)other).GetStoredValue());
			break;
		case ValueKind.UInt:
			SetValue((UIntPtr)((UintValue)other).GetValue());
			break;
		case ValueKind.Long:
			SetValue((UIntPtr)(ulong)((LongValue)other).GetLongValue());
			break;
		case ValueKind.ULong:
			SetValue((UIntPtr)((DoubleItem)other).GetValue());
			break;
		case ValueKind.Handle:
			SetValue((UIntPtr)((ObjectHandle)other).GetValue());
			break;
		case ValueKind.Float:
			SetValue((UIntPtr)(ulong)((FloatItem)other).GetValue());
			break;
		case ValueKind.Enum:
			// Convert.ToUInt64 throws OverflowException for a negative enum value.
			SetValue(new UIntPtr(Convert.ToUInt64(((EnumValue)other).GetEnumValue())));
			break;
		case ValueKind.Double:
			SetValue((UIntPtr)(ulong)((DoubleValue)other).GetDoubleValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
