/*
 * Unity node holder typed to LaserProjectileNode, with no members of its own.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public sealed class LaserProjectileNodeHolder : UnityNodeHolder<LaserProjectileNode>
	{
	}
}
