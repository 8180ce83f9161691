/*
 * Names the eight weapon kinds, valued 0 to 7 in declared order.
 */
namespace Mothership
{
	public enum WeaponType
	{
		LaserCannon,
		PlasmaCannon,
		RailGun,
		NanoBeam,
		TeslaRam,
		Aeroflak,
		RocketLauncher,
		Seeker
	}
}
