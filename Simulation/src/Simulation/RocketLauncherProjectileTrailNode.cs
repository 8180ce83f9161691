/*
 * Groups the components that a rocket trail entity exposes. Apart from trail effects, these are a
 * subset of the projectile node's: alive state, time, transform, hit events and weapon id.
 */
namespace Simulation
{
    public class RocketLauncherProjectileTrailNode:Svelto.ES.NodeWithID
    {
        public IRocketLauncherProjectileTrailEffects    trailEffects;
        public IProjectileAliveComponent                projectileAliveComponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public ITransformComponent                      transformComponent;
        public IHitSomethingComponent                   hitSomethingComponent;
        public IWeaponIdComponent                       weaponIdComponent;
    }
}
