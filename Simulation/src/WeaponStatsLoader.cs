using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Copies loaded weapon stats into weapon nodes, holding back nodes added before the stats provider
/// has initialised.
/// </summary>
internal sealed class WeaponStatsLoader : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction, IEngine, INodeEngine
{
    private WeaponStatsProvider statsProvider;
    private Dictionary<int, LoadWeaponStatsNode> registeredNodes = new Dictionary<int, LoadWeaponStatsNode>();
    private Dictionary<int, LoadWeaponStatsNode> pendingNodes = new Dictionary<int, LoadWeaponStatsNode>();

    void IDependencyAware.OnDependenciesInjected()
    {
        // Stats that arrive later are applied to nodes queued in pendingNodes.
        ConfigLoader.WhenInitialized(OnStatsLoaded);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ConfigLoader.RemoveWhenInitialized(OnStatsLoaded);
    }

    [Inject]
    internal WeaponStatsProvider ConfigLoader
    {
        private get { return statsProvider; }
        set { statsProvider = value; }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(LoadLaserWeaponStatsNode),
            typeof(LoadPlasmaWeaponStatsNode),
            typeof(LoadTeslaWeaponStatsNode),
            typeof(LoadAeroflakWeaponStatsNode),
            typeof(LoadRocketLauncherStatsNode)
        };
    }

    public void Add(INode node)
    {
        LoadWeaponStatsNode statsNode = node as LoadWeaponStatsNode;
        registeredNodes.Add(statsNode.ID, statsNode);
        if (ConfigLoader.IsInitialized())
        {
            WeaponStatsData stats = ConfigLoader.GetWeaponStats(statsNode.weaponSubCategory.weaponSubCategory);
            ApplyStats(statsNode, stats);
        }
        else
        {
            // Stats are not loaded yet, so the node waits until OnStatsLoaded runs.
            pendingNodes.Add(statsNode.ID, statsNode);
        }
    }

    public void Remove(INode node)
    {
        LoadWeaponStatsNode statsNode = node as LoadWeaponStatsNode;
        // The node is not taken out of pendingNodes, so a node removed before loading still gets
        // stats applied later.
        registeredNodes.Remove(statsNode.ID);
    }

    private void OnStatsLoaded()
    {
        if (pendingNodes.Count == 0)
        {
            return;
        }
        foreach (KeyValuePair<int, LoadWeaponStatsNode> pending in pendingNodes)
        {
            LoadWeaponStatsNode statsNode = pending.Value;
            // Each pending node is looked up by its own subcategory when stats arrive.
            ApplyStats(statsNode, ConfigLoader.GetWeaponStats(statsNode.weaponSubCategory.weaponSubCategory));
        }
        pendingNodes.Clear();
    }

    private void ApplyStats(LoadWeaponStatsNode node, WeaponStatsData stats)
    {
        WeaponSubCategory subCategory = node.weaponSubCategory.weaponSubCategory;
        // The category decides which node type is cast to; a category that does not match its node
        // type throws InvalidCastException. Categories not listed get only fire cost and timing.
        switch (node.weaponCategory.weaponCategory)
        {
            case WeaponCategory.LaserCannon:
            case WeaponCategory.RailGun:
            case WeaponCategory.NanoBeam:
                ApplyLaserStats((LoadLaserWeaponStatsNode)node, stats);
                break;
            case WeaponCategory.PlasmaCannon:
                ApplyPlasmaStats((LoadPlasmaWeaponStatsNode)node, stats);
                break;
            case WeaponCategory.RocketLauncher:
            case WeaponCategory.Seeker:
                ApplyRocketLauncherStats((LoadRocketLauncherStatsNode)node, stats);
                break;
            case WeaponCategory.Aeroflak:
                ApplyAeroflakStats((LoadAeroflakWeaponStatsNode)node, stats);
                break;
            case WeaponCategory.TeslaRam:
                ApplyTeslaStats((LoadTeslaWeaponStatsNode)node, stats);
                break;
        }
        // Fire cost and timing apply to every category, including those with no case in the
        // switch.
        ApplyFireCost(node.weaponFireCostComponent, stats);
        ApplyFireTiming(node.fireTimingStats, stats, subCategory);
    }

    private void ApplyProjectileStats(IWeaponAccuracyStatsComponent accuracy, IProjectileSpeedStatsComponent speed,
        IProjectileRangeComponent range, IProjectileDamageStatsComponent damage, WeaponStatsData stats)
    {
        ApplyAccuracyStats(accuracy, stats);
        ApplySpeedStats(speed, stats);
        ApplyRangeStats(range, stats);
        ApplyDamageStats(damage, stats);
    }

    private void ApplyLaserStats(LoadLaserWeaponStatsNode node, WeaponStatsData stats)
    {
        ApplyProjectileStats(node.accuracyStats, node.projectileSpeedStats, node.projectileRangeStats, node.projectileDamageStats, stats);
    }

    private void ApplyAeroflakStats(LoadAeroflakWeaponStatsNode node, WeaponStatsData stats)
    {
        ApplyProjectileStats(node.accuracyStats, node.projectileSpeedStats, node.projectileRangeStats, node.projectileDamageStats, stats);
        ApplyAeroflakProjectileStats(node.aeroflakProjectileStats, stats);
    }

    private void ApplyPlasmaStats(LoadPlasmaWeaponStatsNode node, WeaponStatsData stats)
    {
        ApplyProjectileStats(node.accuracyStats, node.projectileSpeedStats, node.projectileRangeStats, node.projectileDamageStats, stats);
        ApplyPlasmaProjectileStats(node.plasmaProjectileStats, stats);
    }

    private void ApplyRocketLauncherStats(LoadRocketLauncherStatsNode node, WeaponStatsData stats)
    {
        ApplyProjectileStats(node.accuracyStats, node.projectileSpeedStats, node.projectileRangeStats, node.projectileDamageStats, stats);
        ApplyRocketProjectileStats(node.rocketLauncherProjectileStats, stats);
        ApplyLockOnStats(node.lockOnComponent, stats);
    }

    private void ApplyTeslaStats(LoadTeslaWeaponStatsNode node, WeaponStatsData stats)
    {
        // Tesla nodes carry no accuracy, speed or range, so only damage stats are set.
        ApplyDamageStats(node.projectileDamageStats, stats);
        ApplyTeslaDamageStats(node.teslaDamageStats, stats);
    }

    private void ApplyAccuracyStats(IWeaponAccuracyStatsComponent accuracy, WeaponStatsData stats)
    {
        accuracy.baseInAccuracyDegrees = stats.baseInaccuracy;
        accuracy.movementInAccuracyDegrees = stats.movementInaccuracy;
        accuracy.movementMaxThresholdSpeed = stats.movementMaxThresholdSpeed;
        accuracy.gunRotationThresholdSlow = stats.gunRotationThresholdSlow;
        accuracy.movementInAccuracyDecayTime = stats.movementInaccuracyDecayTime;
        accuracy.slowRotationInAccuracyDecayTime = stats.slowRotationInaccuracyDecayTime;
        accuracy.quickRotationInAccuracyDecayTime = stats.quickRotationInaccuracyDecayTime;
        accuracy.movementInAccuracyRecoveryTime = stats.movementInaccuracyRecoveryTime;
        accuracy.repeatFireInAccuracyTotalDegrees = stats.repeatFireInaccuracyTotalDegrees;
        accuracy.repeatFireInAccuracyDecayTime = stats.repeatFireInaccuracyDecayTime;
        accuracy.repeatFireInAccuracyRecoveryTime = stats.repeatFireInaccuracyRecoveryTime;
        accuracy.fireInstantAccuracyDecayDegrees = stats.fireInstantAccuracyDecayDegrees;
        accuracy.accuracyNonRecoverTime = stats.accuracyNonRecoverTime;
        accuracy.accuracyDecayTime = stats.accuracyDecayTime;
    }

    private void ApplySpeedStats(IProjectileSpeedStatsComponent speed, WeaponStatsData stats)
    {
        speed.speed = stats.projectileSpeed;
    }

    private void ApplyRangeStats(IProjectileRangeComponent range, WeaponStatsData stats)
    {
        range.maxRange = stats.projectileRange;
    }

    private void ApplyDamageStats(IProjectileDamageStatsComponent damage, WeaponStatsData stats)
    {
        damage.damage = stats.damageInflicted;
        damage.damageRatioPassedToChassis = stats.damageRatioPassedToChassis;
        damage.damageRatioConducted = stats.damageRatioConducted;
        damage.protoniumDamageScale = stats.protoniumDamageScale;
        // Initial protonivity starts from the same protonium damage scale.
        damage.initialProtonivity = stats.protoniumDamageScale;
        damage.shieldDamageScale = stats.shieldDamageScale;
        // Buff and overclock reset to the neutral multiplier 1 each time stats are applied.
        damage.damageBuff = 1f;
        damage.overclockBoost = 1f;
    }

    private void ApplyFireCost(IWeaponFireCostComponent fireCost, WeaponStatsData stats)
    {
        fireCost.weaponFireCost = stats.manaCost;
    }

    private void ApplyAeroflakProjectileStats(IAeroflakProjectileStatsComponent aeroflak, WeaponStatsData stats)
    {
        aeroflak.damageProximityHit = stats.aeroflakProximityDamage;
        aeroflak.damageRadius = stats.aeroflakDamageRadius;
        aeroflak.explosionRadius = stats.aeroflakExplosionRadius;
        aeroflak.groundClearance = stats.aeroflakGroundClearance;
    }

    private void ApplyPlasmaProjectileStats(IPlasmaProjectileStatsComponent plasma, WeaponStatsData stats)
    {
        plasma.explosionRadius = stats.damageRadius;
        // The current radius starts at the full explosion radius.
        plasma.currentExplosionRadius = stats.damageRadius;
        plasma.startingRadiusScale = stats.plasmaStartingRadiusScale;
        plasma.damageAtEdge = stats.edgeDamage;
        plasma.timeToFullDamage = stats.plasmaTimeToFullDamage;
    }

    private void ApplyRocketProjectileStats(IRocketLauncherProjectileStatsComponent rocket, WeaponStatsData stats)
    {
        rocket.centerDamage = stats.centerDamage;
        rocket.edgeDamage = stats.edgeDamage;
        rocket.damageRadius = stats.damageRadius;
        // Config rotation values are in degrees and converted to radians; for example 90 becomes
        // about 1.571.
        rocket.maxRotationSpeedRad = stats.maxRotationSpeed * Mathf.Deg2Rad;
        rocket.maxRotationAccelerationRad = stats.rotationAcceleration * Mathf.Deg2Rad;
        rocket.initialRotationSpeedRad = stats.initialRotationSpeed * Mathf.Deg2Rad;
    }

    private void ApplyLockOnStats(ILockOnTargetingParametersComponent lockOn, WeaponStatsData stats)
    {
        lockOn.lockTime = stats.lockTime;
        lockOn.fullLockReleaseTime = stats.fullLockReleaseTime;
        lockOn.changeLockTime = stats.changeLockTime;
    }

    private void ApplyTeslaDamageStats(ITeslaDamageStats tesla, WeaponStatsData stats)
    {
        tesla.teslaCharges = stats.teslaCharges;
        tesla.teslaDamage = stats.teslaDamage;
    }

    private void ApplyFireTiming(IFireTimingComponent timing, WeaponStatsData stats, WeaponSubCategory subCategory)
    {
        timing.delayBetweenShots = stats.cooldownBetweenShots;
        timing.groupFirePeriod = stats.groupFireScales;
        // Timing listeners are notified only after both delay and group period have been set.
        timing.timingsLoaded.Dispatch(ref subCategory);
    }
}
