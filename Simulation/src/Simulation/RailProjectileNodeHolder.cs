/*
 * Unity node holder typed to RailProjectileNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailProjectileNodeHolder : UnityNodeHolder<RailProjectileNode>
	{
	}
}
