/// <summary>
/// Pairs a stat id with an unsigned value; the constructor sets both, and afterwards they are only
/// read.
/// </summary>
internal struct InGameStatEntry
{
    public InGameStatEntry(InGameStatId stat, uint value)
    {
        mStat = stat;
        mValue = value;
    }

    public InGameStatId GetStat()
    {
        return mStat;
    }

    public uint GetValue()
    {
        return mValue;
    }

    InGameStatId mStat;
    uint mValue;
}
