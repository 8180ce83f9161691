/// <summary>
/// Pairs a uint id with a label.
/// </summary>
internal sealed class NamedValue
{
    public uint id;
    public string label;
}
