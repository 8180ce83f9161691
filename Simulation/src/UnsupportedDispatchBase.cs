using System;


/// <summary>
/// Reading or writing the value always throws InvalidOperationException.
/// </summary>
internal abstract class UnsupportedDispatchBase : TypedValueBase
{
	public override object GetValue15()
	{
		throw new InvalidOperationException();
	}

	public override void SetValue14(object value)
	{
		throw new InvalidOperationException();
	}

	public override bool HasOverride()
	{
		return true;
	}
}
