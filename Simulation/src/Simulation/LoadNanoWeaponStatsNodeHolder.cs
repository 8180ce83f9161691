/*
 * Unity node holder typed to LoadNanoWeaponStatsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LoadNanoWeaponStatsNodeHolder : UnityNodeHolder<LoadNanoWeaponStatsNode>
	{
	}
}
