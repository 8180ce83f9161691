/*
 * Projectile node type with nothing added to ProjectileNode.
 */
namespace Simulation
{
	public sealed class NanoProjectileNode : ProjectileNode
	{
	}
}
