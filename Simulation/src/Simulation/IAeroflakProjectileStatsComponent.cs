using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// Area damage of an aeroflak shell: the radius it damages and explodes in, the height it keeps above the ground and the damage of a proximity hit.
	/// </summary>
	public interface IAeroflakProjectileStatsComponent
	{
		float damageRadius { get; set; }
		float explosionRadius { get; set; }
		float groundClearance { get; set; }
		int damageProximityHit { get; set; }
	}
}
