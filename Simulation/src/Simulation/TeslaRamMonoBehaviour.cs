/*
 * The tesla ram cube's own component, as the laser's is: the collisions and trigger contacts its
 * collision observers relay are dispatched to the tesla ram engines; it holds what the ram touches,
 * the local pose the engine holds the ram in (the one it had when first asked), its fire timing and
 * tesla damage (set by the stats loading), its shooting state, the dispatchers a shot, its hits and
 * its effects go out on, and the inspector-set animation and loop sound. Awake creates the
 * dispatchers, each owned by this component.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class TeslaRamMonoBehaviour : MonoBehaviour, ICollisionComponent
        , IFireTimingComponent
        , IHitSomethingComponent
        , IShootingComponent
        , IInitialTeslaPositionComponent
        , ITeslaTargetComponent
        , ITeslaEffectComponent
        , ITeslaDamageStats
    {
        public Animation teslaAnimation;
        public string audioLoop;

        public Dispatcher<ICollisionComponent, Collision> onCollisionEnter { get { return _onCollisionEnter; } }
        public Dispatcher<ICollisionComponent, Collision> onCollisionExit { get { return _onCollisionExit; } }
        public Dispatcher<ICollisionComponent, Collider> onTriggerEnter { get { return _onTriggerEnter; } }
        public Dispatcher<ICollisionComponent, Collider> onTriggerExit { get { return _onTriggerExit; } }

        float IFireTimingComponent.delayBetweenShots { get; set; }
        float[] IFireTimingComponent.groupFirePeriod { get; set; }
        Dispatcher<IFireTimingComponent, WeaponSubCategory> IFireTimingComponent.timingsLoaded { get { return _fireTimingsLoaded; } }

        bool IShootingComponent.justFired { get; set; }
        float IShootingComponent.lastFireTime { get; set; }
        Dispatcher<IShootingComponent, int> IShootingComponent.shotIsGoingTobeFired { get { return _shotReady; } }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemy { get { return _hitEnemy; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitAlly { get { return _hitAlly; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemySplash { get { return _hitEnemySplash; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitShield { get { return _hitShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSelf { get { return _hitSelf; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnvironment { get { return _hitEnvironment; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitProtonium { get { return _hitProtonium; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitFusionShield { get { return _hitFusionShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSecondaryImpact { get { return _hitSecondaryImpact; } }

        Vector3 IInitialTeslaPositionComponent.initialPosition { get { TakeInitialPose(); return _initialPosition; } }
        Quaternion IInitialTeslaPositionComponent.initialRotation { get { TakeInitialPose(); return _initialRotation; } }

        bool ITeslaTargetComponent.hasTarget { get; set; }
        TargetType ITeslaTargetComponent.targetType { get; set; }
        int ITeslaTargetComponent.playerId { get; set; }
        int ITeslaTargetComponent.machineId { get; set; }
        Vector3 ITeslaTargetComponent.hitPoint { get; set; }
        Transform ITeslaTargetComponent.hitObjectTransform { get; set; }

        bool ITeslaEffectComponent.isOpen { get; set; }
        Animation ITeslaEffectComponent.animation { get { return teslaAnimation; } }
        string ITeslaEffectComponent.audioLoop { get { return audioLoop; } }
        Dispatcher<ITeslaEffectComponent, int> ITeslaEffectComponent.teslaEnabled { get { return _teslaEnabled; } }
        Dispatcher<ITeslaEffectComponent, int> ITeslaEffectComponent.teslaDisabled { get { return _teslaDisabled; } }
        Dispatcher<ITeslaEffectComponent, int> ITeslaEffectComponent.collisionExit { get { return _collisionExit; } }
        Dispatcher<ITeslaEffectComponent, int> ITeslaEffectComponent.triggerExit { get { return _triggerExit; } }

        float ITeslaDamageStats.teslaDamage { get; set; }
        float ITeslaDamageStats.teslaCharges { get; set; }

        internal void OnCollisionEnterEvent(ref Collision collision)
        {
            _onCollisionEnter.Dispatch(ref collision);
        }

        internal void OnCollisionExitEvent(ref Collision collision)
        {
            _onCollisionExit.Dispatch(ref collision);
        }

        internal void OnTriggerEnterEvent(ref Collider other)
        {
            _onTriggerEnter.Dispatch(ref other);
        }

        internal void OnTriggerExitEvent(ref Collider other)
        {
            _onTriggerExit.Dispatch(ref other);
        }

        void TakeInitialPose()
        {
            if (_poseTaken) return;
            _poseTaken = true;
            _initialPosition = transform.localPosition;
            _initialRotation = transform.localRotation;
        }

        void Awake()
        {
            _onCollisionEnter = new Dispatcher<ICollisionComponent, Collision>(this);
            _onCollisionExit = new Dispatcher<ICollisionComponent, Collision>(this);
            _onTriggerEnter = new Dispatcher<ICollisionComponent, Collider>(this);
            _onTriggerExit = new Dispatcher<ICollisionComponent, Collider>(this);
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
            _teslaEnabled = new Dispatcher<ITeslaEffectComponent, int>(this);
            _teslaDisabled = new Dispatcher<ITeslaEffectComponent, int>(this);
            _collisionExit = new Dispatcher<ITeslaEffectComponent, int>(this);
            _triggerExit = new Dispatcher<ITeslaEffectComponent, int>(this);
        }

        Dispatcher<ICollisionComponent, Collision> _onCollisionEnter;
        Dispatcher<ICollisionComponent, Collision> _onCollisionExit;
        Dispatcher<ICollisionComponent, Collider> _onTriggerEnter;
        Dispatcher<ICollisionComponent, Collider> _onTriggerExit;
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
        Dispatcher<ITeslaEffectComponent, int> _teslaEnabled;
        Dispatcher<ITeslaEffectComponent, int> _teslaDisabled;
        Dispatcher<ITeslaEffectComponent, int> _collisionExit;
        Dispatcher<ITeslaEffectComponent, int> _triggerExit;
        Vector3 _initialPosition;
        Quaternion _initialRotation;
        bool _poseTaken;
    }
}
