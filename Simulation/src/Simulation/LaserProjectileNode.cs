/*
 * Laser projectile node; it declares no fields beyond those of ProjectileNode.
 */
namespace Simulation
{
	public sealed class LaserProjectileNode : ProjectileNode
	{
	}
}
