/*
 * Rail projectile node; it declares no fields beyond those of ProjectileNode.
 */
namespace Simulation
{
	public sealed class RailProjectileNode : ProjectileNode
	{
	}
}
