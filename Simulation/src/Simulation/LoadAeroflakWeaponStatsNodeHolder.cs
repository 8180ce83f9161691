/*
 * Unity node holder typed to LoadAeroflakWeaponStatsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LoadAeroflakWeaponStatsNodeHolder : UnityNodeHolder<LoadAeroflakWeaponStatsNode>
	{
	}
}
