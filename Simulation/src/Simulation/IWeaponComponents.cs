/*
 * Declares the small contracts that weapon and wheel entities implement. Each contract exposes one
 * facet of a weapon, such as cooldown, fire cost, ownership, muzzle flash, projectile prefabs,
 * rotation transforms or zoom. Code that works on a weapon reads or writes only the facets it
 * needs, so one implementing object can serve many of these interfaces at once. Only
 * IWheelColliderComponent derives from the legacy Svelto component interface, so it alone can be
 * handed to legacy engine roots. Two enums list mounting orientations and map ping kinds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    public interface IVisibilityComponent
    {
        bool isHidden { get; }
    }

    public interface IWeaponActivated
    {
        bool activated { get; set; }
    }

    public interface IWeaponActiveComponent
    {
        bool active { get; set; }
    }

    public interface IWeaponCategoryComponent
    {
        WeaponCategory weaponCategory { get; }
    }

    public interface IWeaponCooldownComponent
    {
        float weaponCooldown { get; set; }
    }

    public interface IWeaponCrosshairTypeComponent
    {
        CrosshairType crosshairType { get; }
    }

    public interface IWeaponFireCostComponent
    {
        float weaponFireCost { get; set; }
    }

    public interface IWeaponFiringAudioComponent
    {
        string firingAudio { get; }
    }

    public interface IWeaponHealthStatusComponent
    {
        bool isDestroyed { get; }
        /// <summary>
        /// Both dispatchers take the component itself and an int as type arguments, while
        /// isDestroyed gives the current state to code that reads it instead of subscribing.
        /// </summary>
        Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; }
        Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; }
    }

    public interface IWeaponIdComponent 
    {
        int weaponId { get; set; }
    }

    public interface IWeaponMountingModeComponent
    {
        MountMode mountingMode { get; }
    }

    public interface IWeaponMovementComponent
    {
        Vector3 velocity { get; set; }
        Vector3 rotationVelocity { get; set; }
        Vector3 lastPosition { get; set; }
        Vector3 lastRotation { get; set; }
    }

    public interface IWeaponMuzzleFlash
    {
        /// <summary>
        /// Friendly and enemy prefabs are separate members, as in IWeaponProjectilePrefabComponent,
        /// and activeMuzzleFlash is the only settable member here.
        /// </summary>
        GameObject muzzleFlashPrefab { get; }
        GameObject muzzleFlashPrefabEnemy { get; }
        List<Transform> muzzleFlashLocations { get; }
        int activeMuzzleFlash { get; set; }
    }

    public interface IWeaponNoFireAudioComponent
    {
        string noFireAudio { get; }
    }

    public interface IWeaponOwnerComponent
    {
        /// <summary>
        /// Every ownership member is read-only: ids for owner, team and machine, then flags for
        /// local, enemy and AI ownership.
        /// </summary>
        int ownerId { get; }
        int ownerTeam { get; }
        int machineId { get; }
        bool weaponOwnedByMe { get; }
        bool isEnemy { get; }
        bool ownedByAi { get; }
    }

    public interface IWeaponOwnerPositionComponent 
    {
        Byte3 gridPosition { get; set; }
    }

    public interface IWeaponProjectilePrefabComponent
    {
        GameObject projectilePrefab { get; }
        GameObject projectilePrefabEnemy { get; }
    }

    public interface IWeaponRaycastComponent
    {
        WeaponRaycast weaponRaycast { get; set; }
    }

    public interface IWeaponRotatationTransformsComponent
    {
        Transform horizontalTransform { get; }
        Transform verticalTransform { get; }
    }

    public interface IWeaponSubCategoryComponent
    {
        WeaponSubCategory weaponSubCategory { get; }
    }

    public interface IWeaponZoomedFieldOfViewComponent
    {
        /// <summary>
        /// This is spelled zoomedFoV here but zoomedFov in IZoomComponent, so a class implementing
        /// both interfaces needs both members.
        /// </summary>
        float zoomedFoV { get; }
    }

    /// <summary>
    /// Deriving from Svelto.ES.Legacy.IComponent lets this component be passed to the legacy
    /// AddComponent and RemoveComponent calls.
    /// </summary>
    public interface IWheelColliderComponent : Svelto.ES.Legacy.IComponent
    {
        WheelColliderData[] wheelData { get; }
    }

    public interface IWheelColliderInfo
    {
        /// <summary>
        /// Implementers receive one WheelColliderData per call and are told about activation
        /// through a separate call.
        /// </summary>
        void SetWheelColliderInfo(WheelColliderData info);
        void WheelColliderActivated();
    }

    public interface IZoomComponent
    {
        float zoomedFov { get; }
        bool canZoom { get; }
        bool isZoomed { get; set; }
    }

    /// <summary>
    /// These values are the orientations returned by IWeaponMountingModeComponent.mountingMode.
    /// </summary>
    public enum MountMode
    {
        MountVertical,
        MountHorizontal,
    }

    public enum PingType
    {
        MOVE_HERE,
        GOING_HERE,
        DANGER,
        UNKNOWN
    }
}
