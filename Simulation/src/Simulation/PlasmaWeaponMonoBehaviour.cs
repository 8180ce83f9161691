/*
 * Exposes a plasma gun's inspector-set prefabs, audio event names and recoil force to the rest of
 * the game through many small component interfaces, each mapped onto a public field. Runtime stats
 * such as fire timing, range, speed, explosion values and shooting state are auto-properties that
 * this class never sets itself, so other code must write them before they are read. Awake creates
 * one dispatcher per event, each owned by this component, for listeners to subscribe to.
 * PlasmaWeaponShootingNode extends WeaponShootingNode with the plasma stats interface, and
 * PlasmaWeaponShootingNodeHolder binds that node type through UnityNodeHolder.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Several of these interfaces declare members with the same names, such as prefab, prefab_E
    /// and audioEvent, so every member is implemented explicitly and can only be reached through
    /// the interface type.
    /// </summary>
    public sealed class PlasmaWeaponMonoBehaviour : MonoBehaviour, 
        IFireTimingComponent
        , IHitSomethingComponent
        , IPlasmaProjectileStatsComponent
        , IProjectileEffectImpactFusionShieldComponent
        , IProjectileEffectImpactProtoniumComponent
        , IProjectileEffectImpactSecondaryComponent
        , IProjectileEffectImpactSelfComponent
        , IProjectileEffectImpactShieldComponent
        , IProjectileEffectImpactSuccessfulComponent
        , IProjectileRangeComponent
        , IProjectileSpeedStatsComponent
        , IRecoilForceComponent
        , IShootingComponent
        , IWeaponFiringAudioComponent
        , IWeaponNoFireAudioComponent
    {
        /// <summary>
        /// Each impact kind has a plain prefab and a _E prefab, except self impact, which has only
        /// one; the interface getters below return these fields unchanged.
        /// </summary>
        public GameObject impactSuccessfulPrefab;
        public GameObject impactSuccessfulPrefab_E;
        public GameObject impactShieldPrefab;
        public GameObject impactShieldPrefab_E;
        public GameObject impactSelfPrefab;
        public GameObject impactProtoniumPrefab;
        public GameObject impactProtoniumPrefab_E;
        public GameObject impactFusionShieldPrefab;
        public GameObject impactFusionShieldPrefab_E;
        public GameObject secondaryImpactPrefab;
        public GameObject secondaryImpactPrefab_E;

        /// <summary>
        /// Unity serializes public fields by name, so renaming any of these fields drops the values
        /// already set in the inspector, even though the interface member names stay the same.
        /// </summary>
        public string firingAudio;
        public string noFireAudio;
        public string hitAudioEvent;
        public string enemyHasHitPlayerAudioEvent;
        public string enemyHasHitOtherAudioEvent;
        public string impactShieldAudioEvent;
        public string impactShieldAudioEventHitMe;
        public string impactSelfAudioEvent;
        public string impactFusionAudioEvent;

        /// <summary>
        /// Default used until the inspector sets a value; IRecoilForceComponent only reads it.
        /// </summary>
        public float recoilForce = 10.0f;

        /// <summary>
        /// Plain auto-properties with no validation, stored only on this component; they stay at
        /// zero or null until another system assigns them.
        /// </summary>
        float IFireTimingComponent.delayBetweenShots { get; set; }
        float[] IFireTimingComponent.groupFirePeriod { get; set; }
        /// <summary>
        /// Returns the field created in Awake, so it is null if read before Awake has run.
        /// </summary>
        Dispatcher<IFireTimingComponent, WeaponSubCategory> IFireTimingComponent.timingsLoaded { get { return _fireTimingsLoaded; } }

        float IProjectileRangeComponent.maxRange { get; set; }

        float IProjectileSpeedStatsComponent.speed { get; set; }

        float IPlasmaProjectileStatsComponent.explosionRadius { get; set; }
        float IPlasmaProjectileStatsComponent.damageAtEdge { get; set; }
        float IPlasmaProjectileStatsComponent.timeToFullDamage { get; set; }
        float IPlasmaProjectileStatsComponent.startingRadiusScale { get; set; }
        float IPlasmaProjectileStatsComponent.currentExplosionRadius { get; set; }

        bool IShootingComponent.justFired { get; set; }
        float IShootingComponent.lastFireTime { get; set; }
        Dispatcher<IShootingComponent, int> IShootingComponent.shotIsGoingTobeFired { get { return _shotReady; } }

        float IRecoilForceComponent.recoilForce { get { return recoilForce; } }

        GameObject IProjectileEffectImpactSuccessfulComponent.prefab { get { return impactSuccessfulPrefab; } }
        GameObject IProjectileEffectImpactSuccessfulComponent.prefab_E { get { return impactSuccessfulPrefab_E; } }
        /// <summary>
        /// The interface and field names differ here: audioEvent maps to hitAudioEvent, and the two
        /// hit-me and hit-other events map to the enemyHasHit fields.
        /// </summary>
        string IProjectileEffectImpactSuccessfulComponent.audioEvent { get { return hitAudioEvent; } }
        string IProjectileEffectImpactSuccessfulComponent.audioEventHitMe { get { return enemyHasHitPlayerAudioEvent; } }
        string IProjectileEffectImpactSuccessfulComponent.audioEventEnemyHitOther { get { return enemyHasHitOtherAudioEvent; } }

        GameObject IProjectileEffectImpactShieldComponent.prefab { get { return impactShieldPrefab; } }
        GameObject IProjectileEffectImpactShieldComponent.prefab_E { get { return impactShieldPrefab_E; } }
        string IProjectileEffectImpactShieldComponent.audioEvent { get { return impactShieldAudioEvent; } }
        string IProjectileEffectImpactShieldComponent.audioEventHitMe { get { return impactShieldAudioEventHitMe; } }

        GameObject IProjectileEffectImpactSelfComponent.prefab { get { return impactSelfPrefab; } }
        string IProjectileEffectImpactSelfComponent.audioEvent { get { return impactSelfAudioEvent; } }

        GameObject IProjectileEffectImpactProtoniumComponent.prefab { get { return impactProtoniumPrefab; } }
        GameObject IProjectileEffectImpactProtoniumComponent.prefab_E { get { return impactProtoniumPrefab_E; } }

        GameObject IProjectileEffectImpactFusionShieldComponent.prefab { get { return impactFusionShieldPrefab; } }
        GameObject IProjectileEffectImpactFusionShieldComponent.prefab_E { get { return impactFusionShieldPrefab_E; } }
        string IProjectileEffectImpactFusionShieldComponent.audioEvent { get { return impactFusionAudioEvent; } }

        GameObject IProjectileEffectImpactSecondaryComponent.prefab { get { return secondaryImpactPrefab; } }
        GameObject IProjectileEffectImpactSecondaryComponent.prefab_E { get { return secondaryImpactPrefab_E; } }

        /// <summary>
        /// Each hit kind has its own dispatcher, so a listener subscribes only to the hits it
        /// handles.
        /// </summary>
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemy { get { return _hitEnemy; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitAlly { get { return _hitAlly; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemySplash { get { return _hitEnemySplash; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitShield { get { return _hitShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSelf { get { return _hitSelf; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnvironment { get { return _hitEnvironment; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitProtonium { get { return _hitProtonium; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitFusionShield { get { return _hitFusionShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSecondaryImpact { get { return _hitSecondaryImpact; } }

        string IWeaponFiringAudioComponent.firingAudio { get { return firingAudio; } }
        string IWeaponNoFireAudioComponent.noFireAudio { get { return noFireAudio; } }

        Dispatcher<IFireTimingComponent, WeaponSubCategory> _fireTimingsLoaded;
        Dispatcher<IShootingComponent, int> _shotReady;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemy;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitAlly;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemySplash;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitShield;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitSelf;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitEnvironment;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitProtonium;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitFusionShield;
        Dispatcher<IHitSomethingComponent, HitInfo> _hitSecondaryImpact;

        /// <summary>
        /// Runs before Start on this object; every dispatcher is passed this as its owner.
        /// </summary>
        void Awake()
        {
            _fireTimingsLoaded = new Dispatcher<IFireTimingComponent, WeaponSubCategory>(this);
            _shotReady = new Dispatcher<IShootingComponent, int>(this);
            _hitEnemy = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitAlly = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitEnemySplash = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitSelf = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitEnvironment = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitProtonium = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitFusionShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitSecondaryImpact = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        }
    }

    public sealed class PlasmaWeaponShootingNodeHolder : UnityNodeHolder<PlasmaWeaponShootingNode> { }

    /// <summary>
    /// Adds the plasma stats interface to the shared shooting node fields;
    /// PlasmaWeaponMonoBehaviour implements that interface.
    /// </summary>
    public sealed class PlasmaWeaponShootingNode : WeaponShootingNode
    {
        public IPlasmaProjectileStatsComponent plasmaProjectileStats;
    }
}
