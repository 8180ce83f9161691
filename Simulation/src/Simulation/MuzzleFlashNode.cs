/*
 * What a shot's muzzle flash needs: the weapon's shot signal, its flash prefabs and muzzles, its
 * owner and the barrel the flash follows.
 */
namespace Simulation
{
    public sealed class MuzzleFlashNode : Svelto.ES.NodeWithID
    {
        public IShootingComponent shootingComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IWeaponOwnerComponent weaponOwner;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
    }
}
