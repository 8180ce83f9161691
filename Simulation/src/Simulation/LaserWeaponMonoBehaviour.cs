/*
 * The laser cube's own component, as the plasma gun's is: its fire timing, range and speed (set by
 * the stats loading), its shooting state and the dispatchers a shot and its hits go out on, and the
 * inspector-set recoil force. Awake creates the dispatchers, each owned by this component.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class LaserWeaponMonoBehaviour : MonoBehaviour,
        IFireTimingComponent
        , IHitSomethingComponent
        , IProjectileRangeComponent
        , IProjectileSpeedStatsComponent
        , IRecoilForceComponent
        , IShootingComponent
    {
        public float recoilForce = 10.0f;

        float IFireTimingComponent.delayBetweenShots { get; set; }
        float[] IFireTimingComponent.groupFirePeriod { get; set; }
        Dispatcher<IFireTimingComponent, WeaponSubCategory> IFireTimingComponent.timingsLoaded { get { return _fireTimingsLoaded; } }

        float IProjectileRangeComponent.maxRange { get; set; }

        float IProjectileSpeedStatsComponent.speed { get; set; }

        bool IShootingComponent.justFired { get; set; }
        float IShootingComponent.lastFireTime { get; set; }
        Dispatcher<IShootingComponent, int> IShootingComponent.shotIsGoingTobeFired { get { return _shotReady; } }

        float IRecoilForceComponent.recoilForce { get { return recoilForce; } }

        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemy { get { return _hitEnemy; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitAlly { get { return _hitAlly; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnemySplash { get { return _hitEnemySplash; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitShield { get { return _hitShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSelf { get { return _hitSelf; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitEnvironment { get { return _hitEnvironment; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitProtonium { get { return _hitProtonium; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitFusionShield { get { return _hitFusionShield; } }
        Dispatcher<IHitSomethingComponent, HitInfo> IHitSomethingComponent.hitSecondaryImpact { get { return _hitSecondaryImpact; } }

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
}
