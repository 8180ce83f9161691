/*
 * The effects and audio of a tesla ram, switched on and off with the weapon and played for each kind of hit.
 */
namespace Simulation
{
    public sealed class TeslaRamEffectsNode : Svelto.ES.NodeWithID
    {
        public IGameObjectComponent gameObjectComponent;
        public ITransformComponent transformComponent;
        public ITeslaEffectComponent effectComponent;
        public IHitSomethingComponent hitComponent;
        public IAudioOnEnabledComponent enabledAudio;
        public IAudioOnDisabledComponent disabledAudio;
        public IWeaponActiveComponent weaponActiveComponent;
        public IWeaponOwnerComponent weaponOwnerComponent;
        public IWeaponSubCategoryComponent weaponSubCategory;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessful;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironment;
        public IProjectileEffectImpactShieldComponent impactShield;
        public IProjectileEffectImpactProtoniumComponent impactProtonium;
    }
}
