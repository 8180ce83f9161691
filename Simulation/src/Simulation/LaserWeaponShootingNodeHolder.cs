/*
 * Unity node holder typed to LaserWeaponShootingNode, with no members of its own.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public sealed class LaserWeaponShootingNodeHolder : UnityNodeHolder<LaserWeaponShootingNode>
	{

	}
}
