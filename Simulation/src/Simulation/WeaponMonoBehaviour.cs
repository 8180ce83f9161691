/*
 * A weapon cube's shared components, beside its kind's own (LaserWeaponMonoBehaviour and the like)
 * and its owner (BaseWeaponMonoBehaviour): the fire cost, cooldown, damage and accuracy the stats
 * loading sets, its health (the cube's object is switched off when the cube dies and on when it is healed),
 * the dispatchers its shot goes out on, whether it is the selected weapon, its aim, its transform and motion, the machine's body its
 * recoil pushes, the scene camera's shake, and the inspector-set muzzle and turning transforms, zoom and shake.
 * Awake creates the dispatchers, each owned by this component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    public sealed class WeaponMonoBehaviour : MonoBehaviour,
        IWeaponFireCostComponent
        , IWeaponCooldownComponent
        , IWeaponHealthStatusComponent
        , IFireOrderComponent
        , ICubePositionComponent
        , IAlignmentRectifingComponent
        , IProjectileCreationComponent
        , IPlayAfterEffectsComponent
        , IProjectileDamageStatsComponent
        , IAimingVariablesComponent
        , IWeaponMuzzleFlash
        , IWeaponRotatationTransformsComponent
        , IWeaponAccuracyModifierComponent
        , IWeaponAccuracyStatsComponent
        , IWeaponActiveComponent
        , IZoomComponent
        , ICameraShakeComponent
        , IRigidBodyComponent
        , IWeaponMovementComponent
        , ITransformComponent
    {
        public GameObject muzzleFlashPrefab;
        public GameObject muzzleFlashPrefabEnemy;
        public List<Transform> muzzleFlashLocations;
        public Transform horizontalTransform;
        public Transform verticalTransform;
        public float zoomedFov;
        public bool canZoom;
        public float cameraShakeDuration;
        public float cameraShakeMagnitude;
        public bool camShakeEnabled;

        float IWeaponFireCostComponent.weaponFireCost { get; set; }
        float IWeaponCooldownComponent.weaponCooldown { get; set; }

        bool IWeaponHealthStatusComponent.isDestroyed { get { return gameObject.activeSelf == false; } }
        Dispatcher<IWeaponHealthStatusComponent, int> IWeaponHealthStatusComponent.weaponDestroyed { get { return _weaponDestroyed; } }
        Dispatcher<IWeaponHealthStatusComponent, int> IWeaponHealthStatusComponent.weaponEnabled { get { return _weaponEnabled; } }

        Dispatcher<IWeaponOwnerComponent, int> IFireOrderComponent.nextElegibleWeaponToFire { get { return _nextWeaponToFire; } }

        Vector3 ICubePositionComponent.position { get { return transform.position; } }
        Byte3 ICubePositionComponent.gridPos { get { return GetComponent<BaseWeaponMonoBehaviour>().gridPosition; } }

        bool IAlignmentRectifingComponent.isPaused { get { return false; } }

        Vector3 IProjectileCreationComponent.launchDirection { get; set; }
        Dispatcher<IProjectileCreationComponent, int> IProjectileCreationComponent.createProjectile { get { return _createProjectile; } }

        Dispatcher<IPlayAfterEffectsComponent, int> IPlayAfterEffectsComponent.applyRecoil { get { return _applyRecoil; } }
        Dispatcher<IPlayAfterEffectsComponent, int> IPlayAfterEffectsComponent.applyCamShake { get { return _applyCamShake; } }
        Dispatcher<IPlayAfterEffectsComponent, int> IPlayAfterEffectsComponent.playMuzzleFlash { get { return _playMuzzleFlash; } }
        Dispatcher<IPlayAfterEffectsComponent, int> IPlayAfterEffectsComponent.playFiringSound { get { return _playFiringSound; } }

        int IProjectileDamageStatsComponent.damage { get; set; }
        float IProjectileDamageStatsComponent.damageRatioPassedToChassis { get; set; }
        float IProjectileDamageStatsComponent.damageRatioConducted { get; set; }
        float IProjectileDamageStatsComponent.protoniumDamageScale { get; set; }
        float IProjectileDamageStatsComponent.damageBuff { get; set; }
        float IProjectileDamageStatsComponent.overclockBoost { get; set; }
        float IProjectileDamageStatsComponent.initialProtonivity { get; set; }
        float IProjectileDamageStatsComponent.shieldDamageScale { get; set; }

        Vector3 IAimingVariablesComponent.targetPoint { get; set; }
        bool IAimingVariablesComponent.autoAimEnabled { get; set; }
        Vector3 IAimingVariablesComponent.autoAimPoint { get; set; }
        bool IAimingVariablesComponent.changingAimQuickly { get { return false; } }
        float IAimingVariablesComponent.sqrRotationVelocity { get { return 0f; } }
        bool IAimingVariablesComponent.largeAimOffset { get { return false; } }
        Vector3 IAimingVariablesComponent.direction { get { return verticalTransform.forward; } }

        GameObject IWeaponMuzzleFlash.muzzleFlashPrefab { get { return muzzleFlashPrefab; } }
        GameObject IWeaponMuzzleFlash.muzzleFlashPrefabEnemy { get { return muzzleFlashPrefabEnemy; } }
        List<Transform> IWeaponMuzzleFlash.muzzleFlashLocations { get { return muzzleFlashLocations; } }
        int IWeaponMuzzleFlash.activeMuzzleFlash { get; set; }

        Transform IWeaponRotatationTransformsComponent.horizontalTransform { get { return horizontalTransform; } }
        Transform IWeaponRotatationTransformsComponent.verticalTransform { get { return verticalTransform; } }

        float IWeaponAccuracyModifierComponent.movementAccuracyModifier { get; set; }
        float IWeaponAccuracyModifierComponent.repeatFiringModifier { get; set; }
        float IWeaponAccuracyModifierComponent.totalAccuracy { get; set; }
        float IWeaponAccuracyModifierComponent.crosshairAccuracyModifier { get; set; }

        float IWeaponAccuracyStatsComponent.baseInAccuracyDegrees { get; set; }
        float IWeaponAccuracyStatsComponent.movementInAccuracyDegrees { get; set; }
        float IWeaponAccuracyStatsComponent.movementMaxThresholdSpeed { get; set; }
        float IWeaponAccuracyStatsComponent.movementMinThresholdSpeed { get; set; }
        float IWeaponAccuracyStatsComponent.movementInAccuracyDecayTime { get; set; }
        float IWeaponAccuracyStatsComponent.movementInAccuracyRecoveryTime { get; set; }
        float IWeaponAccuracyStatsComponent.repeatFireInAccuracyTotalDegrees { get; set; }
        float IWeaponAccuracyStatsComponent.repeatFireInAccuracyDecayTime { get; set; }
        float IWeaponAccuracyStatsComponent.repeatFireInAccuracyRecoveryTime { get; set; }
        float IWeaponAccuracyStatsComponent.fireInstantAccuracyDecayDegrees { get; set; }
        float IWeaponAccuracyStatsComponent.accuracyDecayTime { get; set; }
        float IWeaponAccuracyStatsComponent.accuracyNonRecoverTime { get; set; }
        float IWeaponAccuracyStatsComponent.gunRotationThresholdSlow { get; set; }
        float IWeaponAccuracyStatsComponent.slowRotationInAccuracyDecayTime { get; set; }
        float IWeaponAccuracyStatsComponent.quickRotationInAccuracyDecayTime { get; set; }

        bool IWeaponActiveComponent.active { get; set; }

        float IZoomComponent.zoomedFov { get { return zoomedFov; } }
        bool IZoomComponent.canZoom { get { return canZoom; } }
        bool IZoomComponent.isZoomed { get; set; }

        CameraShake ICameraShakeComponent.cameraShake { get { return FindObjectOfType<CameraShake>(); } }
        float ICameraShakeComponent.cameraShakeDuration { get { return cameraShakeDuration; } }
        float ICameraShakeComponent.cameraShakeMagnitude { get { return cameraShakeMagnitude; } }
        bool ICameraShakeComponent.camShakeEnabled { get { return camShakeEnabled; } }

        Rigidbody IRigidBodyComponent.rigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        Vector3 IWeaponMovementComponent.velocity { get; set; }
        Vector3 IWeaponMovementComponent.rotationVelocity { get; set; }
        Vector3 IWeaponMovementComponent.lastPosition { get; set; }
        Vector3 IWeaponMovementComponent.lastRotation { get; set; }

        Transform ITransformComponent.Transform { get { return transform; } }

        Dispatcher<IWeaponHealthStatusComponent, int> _weaponDestroyed;
        Dispatcher<IWeaponHealthStatusComponent, int> _weaponEnabled;
        Dispatcher<IWeaponOwnerComponent, int> _nextWeaponToFire;
        Dispatcher<IProjectileCreationComponent, int> _createProjectile;
        Dispatcher<IPlayAfterEffectsComponent, int> _applyRecoil;
        Dispatcher<IPlayAfterEffectsComponent, int> _applyCamShake;
        Dispatcher<IPlayAfterEffectsComponent, int> _playMuzzleFlash;
        Dispatcher<IPlayAfterEffectsComponent, int> _playFiringSound;
        bool _started;

        void Awake()
        {
            _weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            _weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            _nextWeaponToFire = new Dispatcher<IWeaponOwnerComponent, int>(GetComponent<BaseWeaponMonoBehaviour>());
            _createProjectile = new Dispatcher<IProjectileCreationComponent, int>(this);
            _applyRecoil = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _applyCamShake = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _playMuzzleFlash = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _playFiringSound = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
        }

        void Start()
        {
            _started = true;
        }

        // the weapon's entity is built over this object: its ID is the object's
        void OnEnable()
        {
            if (_started == false) return;
            int weaponId = gameObject.GetInstanceID();
            _weaponEnabled.Dispatch(ref weaponId);
        }

        void OnDisable()
        {
            int weaponId = gameObject.GetInstanceID();
            _weaponDestroyed.Dispatch(ref weaponId);
        }
    }
}
