using System;

internal sealed class EntityStateCopy : UnsupportedDispatchBase
{
	private TypedValueBase state;

    public EntityStateCopy()
    {
    }
    public TypedValueBase GetState()
	{
		return this.state;
	}
	public void SetState(TypedValueBase value)
	{
        this.state = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind ToDescriptor()
	{
		return ValueKind.EntityState;
	}
	/// <summary>
	/// This copies the type and state from other, with the state shared by reference. The value
	/// type is set before the kind is checked, so even a mismatch that throws leaves it changed.
	/// </summary>
	public override TypedValueBase Combine(TypedValueBase other)
	{
		base.SetValueType(other.GetValueType());
		ValueKind type = other.ToDescriptor();
		if (type == ValueKind.EntityState)
		{
            this.SetState(((EntityStateCopy)other).GetState());
		}
		else
		{
            throw new ArgumentOutOfRangeException();
		}
		return this;
	}
	public override TypedValueBase Clone()
	{
		EntityStateCopy temp = new EntityStateCopy();
        temp.SetState(this.GetState());
        temp.SetValueType(this.GetValueType());
		return temp;
	}

}
