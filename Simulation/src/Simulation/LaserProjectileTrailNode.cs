/*
 * Groups under one ID the components a laser trail entity exposes: transform, alive state, trail
 * effects, movement stats, timing and hit detection.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class LaserProjectileTrailNode : NodeWithID
	{
		public ITransformComponent         transformComponent;
		public IProjectileAliveComponent   projectileAliveComponent;
		public ILaserProjectileTrailEffects trailEffects;
		public IProjectileMovementStatsComponent movementComponent;
		public IProjectileAliveComponent     projectileAliveCOmponent;
		public IProjectileTimeComponent      projectileTimeComponent;

		public IHitSomethingComponent hitSomethingComponent;
	}
}
