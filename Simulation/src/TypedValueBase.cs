/*
 * Abstract base for values that carry a System.Type set separately through SetValueType.
 * Subclasses supply get, set, descriptor, combine and clone, and HasOverride defaults to false.
 */
using System;

internal abstract class TypedValueBase
{
	private System.Type valueType;

	public abstract object GetValue15();

	public abstract void SetValue14(object value);

	public abstract ValueKind ToDescriptor();

	public abstract TypedValueBase Combine(TypedValueBase other);

	public abstract TypedValueBase Clone();

	protected TypedValueBase()
	{
	}

	public virtual bool HasOverride()
	{
		return false;
	}

	public System.Type GetValueType()
	{
		return valueType;
	}

	public void SetValueType(System.Type type)
	{
		valueType = type;
	}
}
