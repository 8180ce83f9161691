/// <summary>
/// Four independent unsigned counters with no shared rules.
/// </summary>
internal sealed class CounterSet
{
    public uint Primary;
    public uint Secondary;
    public uint Tertiary;
    public uint Quaternary;
}
