/*
 * The components of a tesla ram: its collisions, target, charges and damage, owner and the shake it sets off.
 */
namespace Simulation
{
    public sealed class TeslaRamNode : Svelto.ES.NodeWithID
    {
        public ITransformComponent transformComponent;
        public ICollisionComponent collisionComponent;
        public IInitialTeslaPositionComponent teslaPosComponent;
        public ITeslaTargetComponent teslaTargetComponent;
        public ITeslaEffectComponent effectComponent;
        public IProjectileDamageStatsComponent damageStatsComponent;
        public IShootingComponent shootingComponent;
        public IWeaponActiveComponent weaponActiveComponent;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IWeaponOwnerComponent weaponOwnerComponent;
        public IWeaponSubCategoryComponent weaponSubCategory;
        public ICubePositionComponent cubePositionComponent;
        public ICameraShakeComponent cameraShakeComponent;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
