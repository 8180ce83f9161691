/// <summary>
/// Wraps a single int that can only be set through the constructor.
/// </summary>
internal struct IntBox
{
    private int mValue;

    public IntBox(int value) : this()
    {
        SetValue(value);
    }

    private void SetValue(int value)
    {
        mValue = value;
    }

    public int GetValue()
    {
        return mValue;
    }
}
