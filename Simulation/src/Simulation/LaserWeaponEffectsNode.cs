/*
 * The effects a laser or rail weapon plays for each kind of hit, with its owner.
 */
namespace Simulation
{
    public sealed class LaserWeaponEffectsNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IHitSomethingComponent hitSomethingComponent;
        public ILaserWeaponHitVFX hitEffects;
        public ILaserWeaponAudio hitAudio;
    }
}
