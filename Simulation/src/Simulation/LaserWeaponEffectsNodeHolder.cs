/*
 * Unity node holder typed to LaserWeaponEffectsNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LaserWeaponEffectsNodeHolder : UnityNodeHolder<LaserWeaponEffectsNode>
	{
	}
}
