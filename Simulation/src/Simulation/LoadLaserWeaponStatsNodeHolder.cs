/*
 * Unity node holder typed to LoadLaserWeaponStatsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LoadLaserWeaponStatsNodeHolder : UnityNodeHolder<LoadLaserWeaponStatsNode>
	{
	}
}
