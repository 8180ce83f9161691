/*
 * Unity node holder typed to LaserProjectileTrailNode, with no members of its own.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public sealed class LaserProjectileTrailNodeHolder : UnityNodeHolder<LaserProjectileTrailNode>
	{
	}
}
