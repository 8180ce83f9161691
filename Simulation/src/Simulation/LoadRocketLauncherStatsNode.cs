/*
 * Rocket launcher stats node: adds accuracy, damage, range and speed components, plus rocket
 * projectile stats and lock-on targeting parameters, to the base weapon fields.
 */
namespace Simulation
{
	public sealed class LoadRocketLauncherStatsNode : LoadWeaponStatsNode
	{
		public IWeaponAccuracyStatsComponent          accuracyStats;
		public IProjectileDamageStatsComponent        projectileDamageStats;

		public IProjectileRangeComponent              projectileRangeStats;

		public IProjectileSpeedStatsComponent         projectileSpeedStats;

		public IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats;

		public ILockOnTargetingParametersComponent     lockOnComponent;
	}
}
