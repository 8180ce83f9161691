/*
 * What a shot's recoil needs: the weapon's shot signal, its recoil force, the body it pushes, the
 * barrel's direction and the cube's position.
 */
namespace Simulation
{
    public sealed class ShotRecoilNode : Svelto.ES.NodeWithID
    {
        public IShootingComponent shootingComponent;
        public IRecoilForceComponent recoilForceComponent;
        public IRigidBodyComponent rigidBodyComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
        public ICubePositionComponent cubePositionComponent;
    }
}
