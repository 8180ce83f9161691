/*
 * Laser projectile behaviour that adds nothing to BaseProjectileMonoBehaviour.
 */
#pragma warning disable 1591

using UnityEngine;

namespace Simulation
{
	public sealed class LaserProjectileMonoBehaviour : BaseProjectileMonoBehaviour
	{
	}
}
