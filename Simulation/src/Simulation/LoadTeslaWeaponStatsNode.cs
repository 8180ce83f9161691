/*
 * Tesla stats node carrying only damage and tesla damage components.
 */
namespace Simulation
{
	public sealed class LoadTeslaWeaponStatsNode : LoadWeaponStatsNode
	{
		public IProjectileDamageStatsComponent projectileDamageStats;
		public ITeslaDamageStats               teslaDamageStats;
	}
}
