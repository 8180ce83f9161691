/*
 * The components of one projectile in flight: transform, movement, owner, time, range, state, its predicted position, damage stats and signal, weapon and hit signals.
 */
namespace Simulation
{
    public class ProjectileNode : Svelto.ES.NodeWithID
    {
        public ITransformComponent transformComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileAliveComponent projectileAliveComponent;
        public IProjectileStateComponent projectileStateComponent;
        public IPredictedProjectilePositionComponent predictedProjectilePosition;
        public IWeaponDamageComponent weaponDamageComponent;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IWeaponIdComponent weaponIdComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
