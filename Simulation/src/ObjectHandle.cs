/// <summary>
/// Holds a typed value as an object reference (the wrapper for object, class and handle types);
/// Combine takes the other value as it is.
/// </summary>
internal sealed class ObjectHandle : TypedValueBase
{
    object _value;

    public object GetValue()
    {
        return _value;
    }

    public void SetValue(object value)
    {
        _value = value;
    }

    public override object GetValue15()
    {
        return GetValue();
    }

    public override void SetValue14(object value)
    {
        SetValue(value);
    }

    public override TypedValueBase Clone()
    {
        ObjectHandle clone = new ObjectHandle();
        clone.SetValue(_value);
        clone.SetValueType(GetValueType());
        return clone;
    }

    public override ValueKind ToDescriptor()
    {
        return ValueKind.Object;
    }

    public override TypedValueBase Combine(TypedValueBase other)
    {
        SetValueType(other.GetValueType());
        SetValue(other.GetValue15());
        return this;
    }
}
