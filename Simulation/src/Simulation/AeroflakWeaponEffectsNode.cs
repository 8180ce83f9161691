/*
 * The effects an aeroflak weapon plays for each kind of hit, with its owner and stats.
 */
namespace Simulation
{
    public sealed class AeroflakWeaponEffectsNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IAeroflakProjectileStatsComponent aeroflakStats;
        public IHitSomethingComponent hitSomethingComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironment;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactFusionShieldComponent impactFusionShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
        public IProjectileEffectImpactSelfComponent impactSelf;
        public IProjectileEffectExplosionComponent impactExplosion;
    }
}
