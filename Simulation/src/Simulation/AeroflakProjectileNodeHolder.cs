/*
 * Unity node holder typed to AeroflakProjectileNode, with no members of its own: the flak shell's
 * prefab carries it.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class AeroflakProjectileNodeHolder : UnityNodeHolder<AeroflakProjectileNode>
	{
	}
}
