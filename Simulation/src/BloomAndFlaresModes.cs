/// <summary>
/// Bloom and flares setting: on with HDR, on without HDR, or off.
/// </summary>
public enum BloomAndFlaresModes
{
	HDROn,
	HDROff,
	Off
}
