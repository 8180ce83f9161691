/*
 * Rescales the protonium damage of the local player's weapon nodes by how many fusion towers each
 * side holds and by elapsed match time. Add and Remove collect only the upgrade nodes owned by the
 * local player. A tower change event reapplies the multiplier when the local team's count has
 * changed. Tick pushes both sides' multipliers to the updater and reapplies the local one every
 * three seconds. The tower counts are cached in mMyTowerCount and mEnemyTowerCount, and only the
 * event handler refreshes them.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class FusionTowerProtonivityEngine : INodeEngine<INode>, IDependencyAware, ITickable
{
    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.Subscribe(new Action<TargetChangedEvent>((TargetChangedEvent targetChanged) =>
        {
            if (targetChanged.targetType == TargetType.FusionTower)
            {
                int towerCount = FusionTowerQuery.CountTargetsInGroup(TargetType.FusionTower, mLocalTeam);
                // This compares against the cached count before UpdateTowerCounts refreshes it, so
                // the weapons are rescaled only when the local team's total has actually moved.
                if (towerCount != mMyTowerCount)
                {
                    float multiplier = GetProtonivityMultiplier(towerCount);
                    ApplyProtonivity(multiplier, mLocalTeam);
                }
                UpdateTowerCounts();
            }
        }));
    }

    [Inject]
    internal FusionTowersService UpgradeDataRepository
    {
        private get;
        set;
    }

    [Inject]
    internal EventBus EventBus
    {
        private get;
        set;
    }

    [Inject]
    internal TargetRegistry FusionTowerQuery
    {
        private get;
        set;
    }

    [Inject]
    internal GameTimeProvider GameTimeProvider
    {
        private get;
        set;
    }

    [Inject]
    internal ProtonivityUpdater ProtonivityUpdater
    {
        private get;
        set;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(WeaponProtonivityUpgradeNode) };
    }

    public void Add(INode node)
    {
        WeaponProtonivityUpgradeNode upgradeNode = node as WeaponProtonivityUpgradeNode;
        if (upgradeNode != null && upgradeNode.ownerComponent.weaponOwnedByMe)
        {
            // Dictionary.Add throws on a repeated ID, so each node must be added once; mLocalTeam
            // takes the team of the most recently added node.
            mNodes.Add(upgradeNode.ID, upgradeNode);
            mLocalTeam = upgradeNode.ownerComponent.ownerTeam;
        }
    }

    public void Remove(INode node)
    {
        WeaponProtonivityUpgradeNode upgradeNode = node as WeaponProtonivityUpgradeNode;
        if (upgradeNode != null && upgradeNode.ownerComponent.weaponOwnedByMe)
        {
            mNodes.Remove(upgradeNode.ID);
        }
    }

    public void Tick(float deltaSec)
    {
        mTimer += deltaSec;
        // The timer is reset to zero rather than reduced by three, so any overshoot is dropped:
        // 2.9 s followed by 0.2 s gives 3.1 s, which fires, and the extra 0.1 s is lost.
        if (mTimer >= 3f)
        {
            float myMultiplier = GetProtonivityMultiplier(mMyTowerCount);
            float enemyMultiplier = GetProtonivityMultiplier(mEnemyTowerCount);
            ProtonivityUpdater.UpdateProtonivity(myMultiplier, enemyMultiplier);
            ApplyProtonivity(myMultiplier, mLocalTeam);
            mTimer = 0f;
        }
    }

    void ApplyProtonivity(float multiplier, int team)
    {
        foreach (WeaponProtonivityUpgradeNode node in mNodes.Values)
        {
            node.damageStats.protoniumDamageScale = node.damageStats.initialProtonivity * multiplier;
        }
    }

    void UpdateTowerCounts()
    {
        for (int group = 0; group < 2; group++)
        {
            int towerCount = FusionTowerQuery.CountTargetsInGroup(TargetType.FusionTower, group);
            // Only groups 0 and 1 are scanned; whichever one the registry reports as the player's
            // group fills the local count, and the other fills the enemy count.
            if (FusionTowerQuery.IsPlayerGroup(group))
            {
                mMyTowerCount = towerCount;
            }
            else
            {
                mEnemyTowerCount = towerCount;
            }
        }
    }

    float GetProtonivityMultiplier(int towerCount)
    {
        FusionTowersUpgradeData upgradeData = UpgradeDataRepository.GetUpgrade((uint)towerCount);
        FusionTowersData towersData = UpgradeDataRepository.GetTowersData();
        // InverseLerp clamps progress to 0..1 between the start and end minutes converted to
        // seconds. With minutes 5 and 15 and 600 s elapsed, progress is 0.5, so a multiplier of
        // 1.2 plus a bonus of 0.4 gives 1.4.
        float bonusProgress = Mathf.InverseLerp(towersData.updateBonusFromMinute * 60f, towersData.updateBonusToMinute * 60f, GameTimeProvider.GetElapsedTime());
        return upgradeData.protonivityMultiplier + upgradeData.protonivityBonus * bonusProgress;
    }

    int mLocalTeam;
    int mMyTowerCount;
    int mEnemyTowerCount;
    float mTimer;
    Dictionary<int, WeaponProtonivityUpgradeNode> mNodes = new Dictionary<int, WeaponProtonivityUpgradeNode>();
}
