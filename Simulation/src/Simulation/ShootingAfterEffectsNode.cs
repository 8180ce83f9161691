/*
 * What a shot sets off on its weapon and machine: recoil, camera shake, muzzle flash, firing sound and zoom.
 */
namespace Simulation
{
    public sealed class ShootingAfterEffectsNode : Svelto.ES.NodeWithID
    {
        public IPlayAfterEffectsComponent afterEffectsComponent;
        public ICameraShakeComponent camShakeComponent;
        public ICubePositionComponent cubePositionComponent;
        public IWeaponFiringAudioComponent firingAudioComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IRecoilForceComponent recoilForceComponent;
        public IRigidBodyComponent rigidBodyComponent;
        public ITransformComponent transformComponent;
        public IWeaponOwnerComponent weaponOwner;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
        public IZoomComponent zoomedComponent;
    }
}
