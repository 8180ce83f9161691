/// <summary>
/// Nothing here enforces Min &lt;= Max.
/// </summary>
internal sealed class UintRange
{
    public uint Min;
    public uint Max;
}
