/*
 * The effects a plasma weapon plays for each kind of hit, with its owner.
 */
namespace Simulation
{
    public sealed class PlasmaWeaponEffectsNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IHitSomethingComponent hitSomethingComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactFusionShieldComponent impactFusionShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
        public IProjectileEffectImpactSelfComponent impactSelf;
        public IProjectileEffectImpactSecondaryComponent impactSecondary;
    }
}
