using System;

internal abstract class TypedValueNode : UnsupportedDispatchBase
{
    public abstract object GetValue16();
    public abstract void SetValue16(object value);
    public abstract bool IsEquivalentTo(TypedValueNode other);

    public Type GetValueType2()
    {
        return valueType;
    }

    public void SetValueType2(Type type)
    {
        this.valueType = type;
    }

    private Type valueType;
}
