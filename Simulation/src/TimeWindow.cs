/// <summary>
/// A time window with a validity flag and uint start, end and duration.
/// </summary>
internal struct TimeWindow
{
	public bool IsValid;
	public uint Start;
	public uint End;
	public uint Duration;
}
