/*
 * Plasma stats node: adds accuracy, damage, range and speed components, plus plasma projectile
 * stats, to the base weapon fields.
 */
namespace Simulation
{
	public sealed class LoadPlasmaWeaponStatsNode : LoadWeaponStatsNode
	{
		public IWeaponAccuracyStatsComponent accuracyStats;
		public IProjectileDamageStatsComponent projectileDamageStats;

		public IProjectileRangeComponent projectileRangeStats;

		public IProjectileSpeedStatsComponent projectileSpeedStats;

		public IPlasmaProjectileStatsComponent plasmaProjectileStats;
	}
}
