/*
 * Unity node holder typed to LoadTeslaWeaponStatsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LoadTeslaWeaponStatsNodeHolder : UnityNodeHolder<LoadTeslaWeaponStatsNode>
	{
	}
}
