/*
 * Unity node holder typed to RailProjectileTrailNode, with no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailProjectileTrailNodeHolder : UnityNodeHolder<RailProjectileTrailNode>
	{
	}
}
