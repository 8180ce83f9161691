/*
 * Groups under one ID the components a rail projectile's smoke trail exposes: transform, alive
 * state, trail effects, movement stats and timing.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailProjectileTrailNode : NodeWithID
	{
		public ITransformComponent               transformComponent;
		public IProjectileAliveComponent         projectileAliveComponent;
		public IRailProjectileTrailComponent     trailEffects;
		public IProjectileMovementStatsComponent movementComponent;
		public IProjectileTimeComponent          projectileTimeComponent;
	}
}
