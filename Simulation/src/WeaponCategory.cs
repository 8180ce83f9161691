/// <summary>
/// Weapon kinds in bands of a hundred; Seeker shares the 700 band, and the modules use 800 to 802.
/// </summary>
public enum WeaponCategory
{
	NotAWeapon = 0,
	LaserCannon = 100,
	PlasmaCannon = 200,
	RailGun = 300,
	NanoBeam = 400,
	TeslaRam = 500,
	Aeroflak = 600,
	RocketLauncher = 700,
	Seeker = 701,
	ShieldModule = 800,
	CloakModule = 801,
	TeleportModule = 802
}
