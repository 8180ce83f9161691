using System;

/// <summary>
/// A typed value that holds an Array reference.
/// </summary>
sealed class ArrayValue : TypedValueBase
{
	private Array _array;

	public Array GetArray()
	{
		return _array;
	}

	public void SetArray(Array value)
	{
		_array = value;
	}

	public override object GetValue15()
	{
		return GetArray();
	}

	public override void SetValue14(object value)
	{
		SetArray((Array)value);
	}

	/// <summary>
	/// The clone shares the same array instance; elements are not copied.
	/// </summary>
	public override TypedValueBase Clone()
	{
		ArrayValue clone = new ArrayValue();
		clone.SetArray(_array);
		clone.SetValueType(GetValueType());
		return clone;
	}

	public override ValueKind ToDescriptor()
	{
		return ValueKind.Array;
	}

	/// <summary>
	/// Takes both the value type and the array from other; any kind other than Array or Object
	/// throws.
	/// </summary>
	public override TypedValueBase Combine(TypedValueBase other)
	{
		SetValueType(other.GetValueType());
		switch (other.ToDescriptor())
		{
			case ValueKind.Array:
				SetArray(((ArrayValue)other).GetArray());
				break;
			case ValueKind.Object:
				SetArray((Array)((ObjectHandle)other).GetValue());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
