/*
 * Unity node holder typed to LoadPlasmaWeaponStatsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LoadPlasmaWeaponStatsNodeHolder : UnityNodeHolder<LoadPlasmaWeaponStatsNode>
	{
	}
}
