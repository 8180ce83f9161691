/// <summary>
/// Base of the radar's event sources.
/// </summary>
internal abstract class RadarEventBase
{
}
