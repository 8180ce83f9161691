/*
 * Aeroflak stats node: adds accuracy, damage, range and speed components, plus aeroflak projectile
 * stats, to the base weapon fields.
 */
namespace Simulation
{
	public sealed class LoadAeroflakWeaponStatsNode : LoadWeaponStatsNode
	{
		public IWeaponAccuracyStatsComponent accuracyStats;
		public IProjectileDamageStatsComponent projectileDamageStats;

		public IProjectileRangeComponent projectileRangeStats;

		public IProjectileSpeedStatsComponent projectileSpeedStats;

		public IAeroflakProjectileStatsComponent aeroflakProjectileStats;
	}
}
