/*
 * Defines the node type for a repair beam's effect logic and a holder component for it. The node
 * gathers, as public interface-typed fields, the components the beam's effects work with: firing
 * and cooldown state, ownership and category, aiming and raycast data, graphics and audio, and the
 * impact outcomes. It adds no behaviour of its own.
 */
using Svelto.ES;
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Empty subclass that fixes UnityNodeHolder's type argument to NanoBeamEffectsNode.
    /// </summary>
    public sealed class NanoBeamEffectNodeHolder : UnityNodeHolder<NanoBeamEffectsNode>
    {
    }

    /// <summary>
    /// Derives from NodeWithID, so each instance also carries that base's ID; the interface fields
    /// stay null until something assigns them.
    /// </summary>
    public sealed class NanoBeamEffectsNode : NodeWithID
    {
        public IShootingComponent shootingComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public ICubePositionComponent cubePositionComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransformsComponent;
        public INanoGfxComtrollerComponent nanoGfxControllerComponent;
        public INanoBeamAudioComponent nanoBeamAudioComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public INanoBeamPrefabComponent beamPrefabComponent;
        public IWeaponRaycastComponent raycastComponent;
        public IProjectileEffectImpactSuccessfulComponent impactSuccessfulEffect;
        public IProjectileEffectImpactSelfComponent impactSelfEffect;
        public IProjectileEffectImpactEnvironmentComponent impactEnvironmentEffect;
        public IHitSomethingComponent hitSomethingComponent;
        public IWeaponCooldownComponent weaponCooldownComponent;
        public INanoBeamTimeComponent beamTimeComponent;
        public IWeaponHealthStatusComponent healthStatusComponent;
    }
}
