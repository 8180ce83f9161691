/*
 * Projectile behaviour with nothing added to BaseProjectileMonoBehaviour.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class NanoProjectileMonoBehaviour : BaseProjectileMonoBehaviour
	{
	}
}
