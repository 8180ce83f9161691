/// <summary>
/// Immutable wrapper around a float. The copy constructor throws on null.
/// </summary>
internal sealed class FloatValue
{
    public readonly float Value;

    public FloatValue(float value)
    {
        Value = value;
    }

    public FloatValue(FloatValue other)
    {
        Value = other.Value;
    }
}
