/// <summary>
/// Mutable bool holder; the parameterless constructor starts it as false.
/// </summary>
sealed class ToggleState
{
    public ToggleState(bool isOn)
    {
        Enabled = isOn;
    }

    public ToggleState()
    {
    }

    public bool Enabled;
}
