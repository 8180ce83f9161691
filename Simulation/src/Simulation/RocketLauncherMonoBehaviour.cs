/*
 * Holds one rocket launcher's settings and event channels as a Unity component, which other
 * systems reach only through the interfaces it implements. Public fields set in the inspector
 * supply the lock-on flags, recoil, the lock cone limit, impact prefabs and audio event names. The
 * private fields for timing, range, speed, damage and homing start at zero and are filled in at
 * runtime through interface setters. Awake builds one dispatcher per event, each given this
 * component, so the event getters return null until Awake has run. The class only stores state:
 * nothing here reads the values it holds or raises the events.
 */
#region

using Svelto.Tasks.Unity;
using UnityEngine;

#endregion

namespace Simulation
{
    /// <summary>
    /// Every member is an explicit interface implementation, so each one is reachable only through
    /// a cast to its interface. This also lets each impact interface declare its own prefab and
    /// audioEvent, while this one class returns a different field for each.
    /// </summary>
    public sealed class RocketLauncherMonoBehaviour : MonoBehaviour, IFireTimingComponent, IHitSomethingComponent,
             ILockOnTargetingParametersComponent, IProjectileEffectImpactEnvironmentComponent, IProjectileEffectImpactFusionShieldComponent,
             IProjectileEffectImpactProtoniumComponent, IProjectileEffectImpactSelfComponent, IProjectileEffectImpactShieldComponent,
             IProjectileEffectImpactSuccessfulComponent, IProjectileRangeComponent, IProjectileSpeedStatsComponent, IRecoilForceComponent,
             IRocketLauncherProjectileStatsComponent, IShootingComponent, IWeaponFiringAudioComponent, IWeaponNoFireAudioComponent
    {
        /// <summary>
        /// Public fields are serialized by Unity and set per prefab in the inspector, so renaming
        /// one drops its saved value. looseLock is read back as
        /// ILockOnTargetingParametersComponent.isLooseLock.
        /// </summary>
        public          bool                                                     looseLock;
        /// <summary>
        /// Read back under a different name, as
        /// ILockOnTargetingParametersComponent.notifyTargetOfLock.
        /// </summary>
        public          bool                                                     notifyTargetAboutLock;
        /// <summary>
        /// The dispatchers are private and not serialized, so each stays null until Awake creates
        /// it. This one is returned as IFireTimingComponent.timingsLoaded and carries a
        /// WeaponSubCategory.
        /// </summary>
        private         Dispatcher<IFireTimingComponent, WeaponSubCategory>      _fireTimingsLoaded;
        /// <summary>
        /// Returned as IShootingComponent.shotIsGoingTobeFired, so the field and the property have
        /// different names.
        /// </summary>
        private         Dispatcher<IShootingComponent, int>                      _shotReady;
        /// <summary>
        /// The hit dispatchers all share one type, one per kind of hit, and are told apart only by
        /// which IHitSomethingComponent property returns them.
        /// </summary>
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitEnemy;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitAlly;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitEnemySplash;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitShield;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitSelf;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitEnvironment;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitProtonium;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitFusionShield;
        private         Dispatcher<IHitSomethingComponent, HitInfo>              _hitSecondaryImpact;
        /// <summary>
        /// Impact prefabs for each kind of hit. Fields ending in _E feed the matching prefab_E
        /// property; the self and environment impacts have no _E field here.
        /// </summary>
        public          GameObject                                               impactSelfPrefab;
        public          GameObject                                               impactSuccessfulPrefab;
        public          GameObject                                               impactSuccessfulPrefab_E;
        public          GameObject                                               impactShieldPrefab;
        public          GameObject                                               impactShieldPrefab_E;
        public          GameObject                                               impactEnvironmentPrefab;
        public          GameObject                                               impactProtoniumPrefab;
        public          GameObject                                               impactProtoniumPrefab_E;
        public          GameObject                                               impactFusionShieldPrefab;
        public          GameObject                                               impactFusionShieldPrefab_E;
        /// <summary>
        /// Audio event names are returned unchanged. Several are read under different property
        /// names, and the mapping is noted at each getter.
        /// </summary>
        public          string                                                   firingAudio;
        public          string                                                   noFireAudio;
        public          string                                                   hitAudioEvent;
        public          string                                                   enemyHasHitPlayerAudioEvent;
        public          string                                                   enemyHasHitOtherAudioEvent;
        public          string                                                   impactShieldAudioEvent;
        public          string                                                   impactShieldAudioEventHitMe;
        public          string                                                   impactSelfAudioEvent;
        public          string                                                   impactEnvironmentAudioEvent;
        public          string                                                   impactFusionAudioEvent;
        /// <summary>
        /// These runtime stats are private and not serialized, so each reads 0, a zero vector or a
        /// null array until other code writes it through the interface setters.
        /// </summary>
        private         float                                                    _delayBetweenShots;
        /// <summary>
        /// The setter stores the caller's array reference rather than a copy, so later changes to
        /// that array show through this property.
        /// </summary>
        private         float[]                                                  _groupFirePeriod;
        private         float                                                    _maxRange;
        private         float                                                    _speed;
        private         float                                                    _centerDamage;
        private         float                                                    _edgeDamage;
        private         float                                                    _damageRadius;
        private         Vector3                                                  _angularVelocity;
        private         float                                                    _maxRotationAccelerationRad;
        private         float                                                    _maxRotationSpeedRad;
        private         float                                                    _initialRotationSpeedRad;
        private         float                                                    _lockTime;
        private         float                                                    _fullLockReleaseTime;
        private         float                                                    _changeLockTime;
        /// <summary>
        /// Shot state that other systems write and read through IShootingComponent. This class
        /// never changes either value itself.
        /// </summary>
        private         bool                                                     _justFired;
        private         float                                                    _lastFireTime;
        /// <summary>
        /// The default of 10 is replaced by any value set in the inspector. It is exposed read-only
        /// as IRecoilForceComponent.recoilForce, so runtime code cannot change it through the
        /// interface.
        /// </summary>
        public          float                                                    recoilForce             = 10f;
        /// <summary>
        /// Exposed read-only, and under a different name, as
        /// ILockOnTargetingParametersComponent.lockOnConeDot. The 0.996 is only a default that the
        /// inspector value replaces.
        /// </summary>
        public          float                                                    lockConeDotLowerLimit   = 0.996f;
 
        /// <summary>
        /// A plain pass-through to _delayBetweenShots with no checks, so zero or negative values
        /// are stored exactly as given.
        /// </summary>
        float IFireTimingComponent.delayBetweenShots
        {
            get
            {
                return _delayBetweenShots;
            }

            set
            {
                _delayBetweenShots = value;
            }
        }

        float[] IFireTimingComponent.groupFirePeriod
        {
            get
            {
                return _groupFirePeriod;
            }

            set
            {
                _groupFirePeriod = value;
            }
        }

        /// <summary>
        /// Get-only: callers can reach the dispatcher but cannot replace it, and it is null before
        /// Awake.
        /// </summary>
        Dispatcher<IFireTimingComponent, WeaponSubCategory> IFireTimingComponent.timingsLoaded
        {
            get
            {
                return _fireTimingsLoaded;
            }
        }

        float IProjectileRangeComponent.maxRange
        {
            get
            {
                return _maxRange;
            }

            set
            {
                _maxRange = value;
            }
        }

        float IProjectileSpeedStatsComponent.speed
        {
            get
            {
                return _speed;
            }

            set
            {
                _speed = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.centerDamage
        {
            get
            {
                return _centerDamage;
            }

            set
            {
                _centerDamage = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.edgeDamage
        {
            get
            {
                return _edgeDamage;
            }

            set
            {
                _edgeDamage = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.damageRadius
        {
            get
            {
                return _damageRadius;
            }

            set
            {
                _damageRadius = value;
            }
        }

        Vector3 IRocketLauncherProjectileStatsComponent.angularVelocity
        {
            get
            {
                return _angularVelocity;
            }

            set
            {
                _angularVelocity = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.maxRotationAccelerationRad
        {
            get
            {
                return _maxRotationAccelerationRad;
            }

            set
            {
                _maxRotationAccelerationRad = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.maxRotationSpeedRad
        {
            get
            {
                return _maxRotationSpeedRad;
            }

            set
            {
                _maxRotationSpeedRad = value;
            }
        }

        float IRocketLauncherProjectileStatsComponent.initialRotationSpeedRad
        {
            get
            {
                return _initialRotationSpeedRad;
            }

            set
            {
                _initialRotationSpeedRad = value;
            }
        }

        /// <summary>
        /// The audio properties are get-only views of the public fields. Runtime code can read the
        /// inspector names through the interfaces but cannot change them.
        /// </summary>
        string IWeaponFiringAudioComponent.firingAudio
        {
            get
            {
                return firingAudio;
            }
        }

        string IWeaponNoFireAudioComponent.noFireAudio
        {
            get
            {
                return noFireAudio;
            }
        }

        /// <summary>
        /// The three lock timings are set at runtime like the other private stats. The cone limit
        /// and the two flags below come from inspector fields and are read-only.
        /// </summary>
        float ILockOnTargetingParametersComponent.lockTime
        {
            get
            {
                return _lockTime;
            }

            set
            {
                _lockTime = value;
            }
        }

        float ILockOnTargetingParametersComponent.fullLockReleaseTime
        {
            get
            {
                return _fullLockReleaseTime;
            }

            set
            {
                _fullLockReleaseTime = value;
            }
        }

        float ILockOnTargetingParametersComponent.changeLockTime
        {
            get
            {
                return _changeLockTime;
            }

            set
            {
                _changeLockTime = value;
            }
        }

        float ILockOnTargetingParametersComponent.lockOnConeDot
        {
            get
            {
                return lockConeDotLowerLimit;
            }
        }

        bool ILockOnTargetingParametersComponent.isLooseLock
        {
            get
            {
                return looseLock;
            }
        }

        bool ILockOnTargetingParametersComponent.notifyTargetOfLock
        {
            get
            {
                return notifyTargetAboutLock;
            }
        }

        bool IShootingComponent.justFired
        {
            get
            {
                return _justFired;
            }

            set
            {
                _justFired = value;
            }
        }

        float IShootingComponent.lastFireTime
        {
            get
            {
                return _lastFireTime;
            }

            set
            {
                _lastFireTime = value;
            }
        }

        Dispatcher<IShootingComponent, int> IShootingComponent.shotIsGoingTobeFired
        {
            get
            {
                return _shotReady;
            }
        }

        float IRecoilForceComponent.recoilForce
        {
            get
            {
                return recoilForce;
            }
        }

        /// <summary>
        /// Each hit getter returns a separate dispatcher object created in Awake. Because they all
        /// share one type, handing out the wrong one still compiles without complaint.
        /// </summary>
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemy
        {
            get
            {
                return _hitEnemy;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitAlly
        {
            get
            {
                return _hitAlly;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemySplash
        {
            get
            {
                return _hitEnemySplash;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitShield
        {
            get
            {
                return _hitShield;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSelf
        {
            get
            {
                return _hitSelf;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnvironment
        {
            get
            {
                return _hitEnvironment;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitProtonium
        {
            get
            {
                return _hitProtonium;
            }
        }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitFusionShield
        {
            get
            {
                return _hitFusionShield;
            }
        }

        /// <summary>
        /// hitEnemySplash and hitSecondaryImpact have dispatchers but no matching prefab or audio
        /// fields in this class.
        /// </summary>
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSecondaryImpact
        {
            get
            {
                return _hitSecondaryImpact;
            }
        }

        /// <summary>
        /// Successful hits map three audio fields: hitAudioEvent as audioEvent,
        /// enemyHasHitPlayerAudioEvent as audioEventHitMe, and enemyHasHitOtherAudioEvent as
        /// audioEventEnemyHitOther.
        /// </summary>
        GameObject IProjectileEffectImpactSuccessfulComponent.prefab
        {
            get
            {
                return impactSuccessfulPrefab;
            }
        }

        GameObject IProjectileEffectImpactSuccessfulComponent.prefab_E
        {
            get
            {
                return impactSuccessfulPrefab_E;
            }
        }

        string IProjectileEffectImpactSuccessfulComponent.audioEvent
        {
            get
            {
                return hitAudioEvent;
            }
        }

        string IProjectileEffectImpactSuccessfulComponent.audioEventHitMe
        {
            get
            {
                return enemyHasHitPlayerAudioEvent;
            }
        }

        string IProjectileEffectImpactSuccessfulComponent.audioEventEnemyHitOther
        {
            get
            {
                return enemyHasHitOtherAudioEvent;
            }
        }

        /// <summary>
        /// Shield impacts pair impactShieldPrefab and its _E field with two audio names,
        /// impactShieldAudioEvent and impactShieldAudioEventHitMe.
        /// </summary>
        GameObject IProjectileEffectImpactShieldComponent.prefab
        {
            get
            {
                return impactShieldPrefab;
            }
        }

        GameObject IProjectileEffectImpactShieldComponent.prefab_E
        {
            get
            {
                return impactShieldPrefab_E;
            }
        }

        string IProjectileEffectImpactShieldComponent.audioEvent
        {
            get
            {
                return impactShieldAudioEvent;
            }
        }

        string IProjectileEffectImpactShieldComponent.audioEventHitMe
        {
            get
            {
                return impactShieldAudioEventHitMe;
            }
        }

        /// <summary>
        /// Self and environment impacts each expose one prefab and one audio name, with no _E
        /// prefab.
        /// </summary>
        GameObject IProjectileEffectImpactSelfComponent.prefab
        {
            get
            {
                return impactSelfPrefab;
            }
        }

        string IProjectileEffectImpactSelfComponent.audioEvent
        {
            get
            {
                return impactSelfAudioEvent;
            }
        }

        GameObject IProjectileEffectImpactEnvironmentComponent.prefab
        {
            get
            {
                return impactEnvironmentPrefab;
            }
        }

        string IProjectileEffectImpactEnvironmentComponent.audioEvent
        {
            get
            {
                return impactEnvironmentAudioEvent;
            }
        }

        /// <summary>
        /// Protonium impacts expose two prefabs and no audio event in this class.
        /// </summary>
        GameObject IProjectileEffectImpactProtoniumComponent.prefab
        {
            get
            {
                return impactProtoniumPrefab;
            }
        }

        GameObject IProjectileEffectImpactProtoniumComponent.prefab_E
        {
            get
            {
                return impactProtoniumPrefab_E;
            }
        }

        /// <summary>
        /// Fusion shield impacts read impactFusionAudioEvent as their audio name, next to their two
        /// prefabs.
        /// </summary>
        GameObject IProjectileEffectImpactFusionShieldComponent.prefab
        {
            get
            {
                return impactFusionShieldPrefab;
            }
        }

        GameObject IProjectileEffectImpactFusionShieldComponent.prefab_E
        {
            get
            {
                return impactFusionShieldPrefab_E;
            }
        }

        string IProjectileEffectImpactFusionShieldComponent.audioEvent
        {
            get
            {
                return impactFusionAudioEvent;
            }
        }

        /// <summary>
        /// Unity calls Awake once per instance, when its object first becomes active. Unity does
        /// not fix the order in which Awake runs across different objects, so code that reads the
        /// dispatcher properties from another object's Awake may get null.
        /// </summary>
        private void Awake()
        {
            // Each dispatcher receives this component as its constructor argument, converted to
            // the interface named as its first type parameter.
            this._fireTimingsLoaded       = new Dispatcher<IFireTimingComponent, WeaponSubCategory>(this);
            this._shotReady               = new Dispatcher<IShootingComponent, int>(this);
            // There are nine hit dispatchers, one per IHitSomethingComponent property. Adding a
            // hit kind needs a field, a getter and a line here; without the line here, its getter
            // returns null.
            this._hitEnemy                = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitAlly                 = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitEnemySplash          = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitShield               = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitSelf                 = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitEnvironment          = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitProtonium            = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitFusionShield         = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            this._hitSecondaryImpact      = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        }
    }
}
