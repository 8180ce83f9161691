/*
 * Laser stats node that adds accuracy, damage, range and projectile speed components to the base
 * weapon fields.
 */
namespace Simulation
{
	public sealed class LoadLaserWeaponStatsNode : LoadWeaponStatsNode
	{
		public IWeaponAccuracyStatsComponent  accuracyStats;
		public IProjectileDamageStatsComponent projectileDamageStats;

		public IProjectileRangeComponent       projectileRangeStats;

		public IProjectileSpeedStatsComponent  projectileSpeedStats;
	}
}
