using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires rocket projectiles for rocket launcher nodes and tracks the latest lock-on state per
/// weapon owner so each shot can home on a locked target.
/// </summary>
internal sealed class RocketLauncherEngine : INodeEngine<INode>, IEngine, INodeEngine, ITickable, ITickableBase
{
    private Dictionary<int, RocketLauncherShootingNode> rocketLauncherNodes = new Dictionary<int, RocketLauncherShootingNode>(100);

    private Dictionary<int, LockOnData> lockOnDataByOwner = new Dictionary<int, LockOnData>(30);

    private WeaponFiredObservable weaponFiredObservable;

    private float nextActivationTime;

    private Queue<GameObject> pendingActivations = new Queue<GameObject>();

    private float activationInterval = 0.2f;

    private ProjectileSpawner projectileShooter;

    private ComponentAssignService targetFinder;

    [Inject]
    internal ProjectileSpawner ProjectileShooter
    {
        get
        {
            return projectileShooter;
        }
        private set
        {
            projectileShooter = value;
        }
    }

    [Inject]
    internal ComponentAssignService TargetFinder
    {
        get
        {
            return targetFinder;
        }
        private set
        {
            targetFinder = value;
        }
    }

    public RocketLauncherEngine(WeaponFiredObservable cbc, LockOnStateObserver cbd)
    {
        weaponFiredObservable = cbc;
        cbd.AddAction(OnLockOnStateChanged);
    }

    void ITickable.Tick(float dt)
    {
        // Queued objects are switched on one per tick at most, spaced by activationInterval; the
        // timer only moves forward while more items are waiting.
        if (pendingActivations.Count != 0 && Time.time > nextActivationTime)
        {
            GameObject gameObject = pendingActivations.Dequeue();
            gameObject.SetActive(value: true);
            if (pendingActivations.Count > 0)
            {
                nextActivationTime = Time.time + activationInterval;
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[1] { typeof(RocketLauncherShootingNode) };
    }

    public void Add(INode node)
    {
        RocketLauncherShootingNode rocketLauncherShootingNode = node as RocketLauncherShootingNode;
        rocketLauncherShootingNode.projectileCreationComponent.createProjectile.observers += OnCreateProjectile;
        rocketLauncherNodes.Add(rocketLauncherShootingNode.ID, rocketLauncherShootingNode);
        // Every added launcher starts with no lock, so the owner always has an entry that
        // OnCreateProjectile can read.
        lockOnDataByOwner[rocketLauncherShootingNode.weaponOwner.ownerId] = new LockOnData(0, 0, 0, false);
    }

    public void Remove(INode node)
    {
        RocketLauncherShootingNode rocketLauncherShootingNode = node as RocketLauncherShootingNode;
        rocketLauncherShootingNode.projectileCreationComponent.createProjectile.observers -= OnCreateProjectile;
        rocketLauncherNodes.Remove(rocketLauncherShootingNode.ID);
        // The lock entry is keyed by owner, so removing one launcher clears lock data for any
        // other launcher with the same owner.
        lockOnDataByOwner.Remove(rocketLauncherShootingNode.weaponOwner.ownerId);
    }

    private void OnLockOnStateChanged(LockOnData lockOnData)
    {
        // Lock updates overwrite the owner's entry, and can also create entries for owners with no
        // registered launcher.
        lockOnDataByOwner[lockOnData.shooterId] = lockOnData;
    }

    private void OnCreateProjectile(IProjectileCreationComponent projectileCreationComponent, int entityID)
    {
        RocketLauncherShootingNode value;
        // Projectile events for entities not registered here are ignored.
        if (!rocketLauncherNodes.TryGetValue(entityID, out value))
        {
            return;
        }
        Vector3 barrelPositionForCurrentWeapon = WeaponAimHelper.GetPrimaryMuzzlePosition(value.muzzleFlashComponent);
        Vector3 launchDirection = projectileCreationComponent.launchDirection;
        // The indexer throws if the owner has no entry, so Add must run before any shot from that
        // owner.
        LockOnData lockOnData = lockOnDataByOwner[value.weaponOwner.ownerId];
        Transform lockTarget = null;
        if (lockOnData.hasAcquiredLock)
        {
            FasterList<ColliderBinding> list = TargetFinder.GetAssignedCache(TargetType.Player, lockOnData.targetMachineId).GetColliders();
            if (list.Count <= 0)
            {
                // The target has no colliders left, so this shot is fired without a lock; only the
                // local copy changes and the stored entry keeps its lock.
                lockOnData.hasAcquiredLock = false;
            }
            else
            {
                // A random collider of the target is chosen as the homing point; Range with ints
                // excludes the upper bound, so the index is always valid.
                int index = UnityEngine.Random.Range(0, list.Count);
                lockTarget = list[index].GameObject.transform;
            }
        }
        ProjectileShooter.FireRocket(ref value, ref barrelPositionForCurrentWeapon, ref launchDirection, ref lockOnData, lockTarget);
        value.afterEffectsComponent.applyRecoil.Dispatch(ref entityID);
        value.afterEffectsComponent.applyCamShake.Dispatch(ref entityID);
        value.afterEffectsComponent.playMuzzleFlash.Dispatch(ref entityID);
        value.afterEffectsComponent.playFiringSound.Dispatch(ref entityID);
        // Fire cost is reported only for weapons owned by the local player.
        if (value.weaponOwner.weaponOwnedByMe)
        {
            float weaponFireCost = value.weaponFireCostComponent.weaponFireCost;
            weaponFiredObservable.Dispatch(ref weaponFireCost);
        }
    }
}
