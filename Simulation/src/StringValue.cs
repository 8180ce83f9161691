/*
 * Typed value holding a string. Combine copies the other value's type tag and its content, from a
 * string value directly or by casting an object handle's content to string, and throws for any
 * other kind. Clone copies both the string and the type tag into a new instance.
 */
using System;

internal sealed class StringValue : TypedValueBase
{
	private string _value;

	public StringValue()
	{
	}

	public string GetValue()
	{
		return _value;
	}

	public void SetValue(string value)
	{
		_value = value;
	}

	public override object GetValue15()
	{
		return GetValue();
	}

	public override void SetValue14(object value)
	{
		SetValue((string)value);
	}

	public override ValueKind ToDescriptor()
	{
		return ValueKind.String;
	}

	public override TypedValueBase Combine(TypedValueBase other)
	{
		SetValueType(other.GetValueType());
		switch (other.ToDescriptor())
		{
		case ValueKind.String:
			SetValue(((StringValue)other).GetValue());
			break;
		case ValueKind.Object:
			SetValue((string)((ObjectHandle)other).GetValue());
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override TypedValueBase Clone()
	{
		StringValue copy = new StringValue();
		copy.SetValue(_value);
		copy.SetValueType(GetValueType());
		return copy;
	}
}
