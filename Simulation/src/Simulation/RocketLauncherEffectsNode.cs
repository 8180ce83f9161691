/*
 * The effects a rocket launcher plays for each kind of hit, with its owner and stats.
 */
namespace Simulation
{
    public sealed class RocketLauncherEffectsNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IRocketLauncherProjectileStatsComponent rocketLauncherStats;
        public IHitSomethingComponent hitSomethingComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironment;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactFusionShieldComponent impactFusionShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
        public IProjectileEffectImpactSelfComponent impactSelf;
    }
}
