/// <summary>
/// A plain settings holder with a fixed default seed, unit scales, and level and opacity starting
/// at zero.
/// </summary>
internal sealed class TuningParameters
{
	public uint seed = 3950293873u;

	public float scaleX = 1f;

	public float scaleY = 1f;

	public int level;

	public float opacity;
}
