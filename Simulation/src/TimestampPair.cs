/// <summary>
/// Holds a 64-bit value split into two 32-bit halves.
/// </summary>
internal sealed class TimestampPair
{
  public uint low;
  public uint high;
}
