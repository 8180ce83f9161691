/// <summary>
/// Crosshair style for each weapon family, with Normal as the zero default.
/// </summary>
public enum CrosshairType
{
	Normal,
	Plasma,
	Rail,
	NanoBeam,
	Aeroflak,
	Tesla,
	RocketLauncher,
	Seeker
}
