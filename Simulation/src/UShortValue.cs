/*
 * Holds a 16-bit unsigned value for the typed value system and converts other values into it.
 * SetValue14 converts boxed numbers by explicit cast and anything else through Convert.ToUInt16.
 * Combine takes both the value type and the number from another TypedValueBase, choosing the
 * conversion by its ValueKind. Clone copies both the value and the value type.
 */
using System;
using SERIALIZE_NORMAL = System.UInt16;

internal sealed class UShortValue : TypedValueBase
{
	private SERIALIZE_NORMAL value;

	public SERIALIZE_NORMAL GetStoredValue()
	{
		return this.value;
	}

	public void SetStoredValue(SERIALIZE_NORMAL value)
	{
		this.value = value;
	}

	public override object GetValue15()
	{
		return this.GetStoredValue();
	}

	public override void SetValue14(object value)
	{
		// Unless overflow checking is enabled for the build, boxed integers are cast unchecked and
		// wrap, so int 70000 stores 4464 and short -1 stores 65535.
		if (value is short)
		{
			this.SetStoredValue((SERIALIZE_NORMAL)((short)value));
		}
		else
		{
			if (value is int)
			{
				this.SetStoredValue((SERIALIZE_NORMAL)((int)value));
			}
			else
			{
				if (value is long)
				{
					this.SetStoredValue((SERIALIZE_NORMAL)((long)value));
				}
				else
				{
					if (value is uint)
					{
						this.SetStoredValue((SERIALIZE_NORMAL)((UInt32)value));
					}
					else
					{
						if (value is ulong)
						{
							this.SetStoredValue((SERIALIZE_NORMAL)((UInt64)value));
						}
						else
						{
							// Floating values are truncated toward zero, so 3.9f stores 3.
							if (value is float)
							{
								this.SetStoredValue((SERIALIZE_NORMAL)((float)value));
							}
							else
							{
								if (value is double)
								{
									this.SetStoredValue((SERIALIZE_NORMAL)((double)value));
								}
								else
								{
									// Other types go through Convert.ToUInt16, which throws
									// OverflowException when the value is out of range (for
									// example decimal 70000) and gives 0 for null.
									this.SetStoredValue(Convert.ToUInt16(value));
								}
							}
						}
					}
				}
			}
		}
	}

	public override TypedValueBase Clone()
	{
		UShortValue uShortValue = new UShortValue();
		uShortValue.SetStoredValue(this.value);
		uShortValue.SetValueType(this.GetValueType());
		return uShortValue;
	}

	public override ValueKind ToDescriptor()
	{
		return ValueKind.UShort;
	}

	public override TypedValueBase Combine(TypedValueBase obj)
	{
		// The value type is taken from obj before the switch, so it is replaced even when an
		// unsupported kind then throws ArgumentOutOfRangeException.
		this.SetValueType(obj.GetValueType());
		switch (obj.ToDescriptor())
		{
		case ValueKind.Boolean:
			// Boolean becomes 1 or 0 through Convert.ToByte.
			this.SetStoredValue(Convert.ToByte(((BooleanValue)obj).GetValue()));
			break;
		case ValueKind.Byte:
			this.SetStoredValue(((ByteValue)obj).GetValue14());
			break;
		case ValueKind.Short:
			this.SetStoredValue((SERIALIZE_NORMAL)((BoolItem)obj).GetValue());
			break;
		case ValueKind.Int:
			this.SetStoredValue((SERIALIZE_NORMAL)((IntValue)obj).GetValue());
			break;
		case ValueKind.Char:
			this.SetStoredValue((SERIALIZE_NORMAL)((CharValue)obj).GetChar());
			break;
		case ValueKind.UShort:
			this.SetStoredValue(((UShortValue)obj).GetStoredValue());
			break;
		case ValueKind.UInt:
			this.SetStoredValue((SERIALIZE_NORMAL)((UintValue)obj).GetValue());
			break;
		case ValueKind.Long:
			this.SetStoredValue((SERIALIZE_NORMAL)((LongValue)obj).GetLongValue());
			break;
		case ValueKind.ULong:
			this.SetStoredValue((SERIALIZE_NORMAL)((DoubleItem)obj).GetValue());
			break;
		case ValueKind.Enum:
			// Enum and Object kinds use Convert.ToUInt16, so out-of-range values throw here
			// instead of wrapping.
			this.SetStoredValue(Convert.ToUInt16((object)((EnumValue)obj).GetEnumValue()));
			break;
		case ValueKind.Object:
			this.SetStoredValue(Convert.ToUInt16(((ObjectHandle)obj).GetValue()));
			break;
		case ValueKind.IntPtr:
			this.SetStoredValue((SERIALIZE_NORMAL)(int)((IntPtrValue)obj).GetValue());
			break;
		case ValueKind.UIntPtr:
			this.SetStoredValue((SERIALIZE_NORMAL)(uint)((UIntPtrValue)obj).GetValue());
			break;
		case ValueKind.Float:
			this.SetStoredValue((SERIALIZE_NORMAL)((FloatItem)obj).GetValue());
			break;
		case ValueKind.Double:
			this.SetStoredValue((SERIALIZE_NORMAL)((DoubleValue)obj).GetDoubleValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
