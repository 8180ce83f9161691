/*
 * Unity node holder typed to RailWeaponShootingNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailWeaponShootingNodeHolder : UnityNodeHolder<RailWeaponShootingNode>
	{
	}
}
