using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

sealed class ShieldTargetRegistry : IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction
{
    TreeBatchBuilder batchBuilder = new TreeBatchBuilder();
    /// <summary>
    /// Maps target type, then id, to the set of cubes currently eligible for healing.
    /// </summary>
    Dictionary<TargetType, Dictionary<int, HashSet<Cube>>> tileStatuses = new Dictionary<TargetType, Dictionary<int, HashSet<Cube>>>(new TargetTypeComparer());

    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.SubscribePlayerRegistered(OnPlayerAdded);
        EventBus.RegisterOnPlayerRemoved(OnPlayerRemoved);
        EventBus.RegisterOnFusionTowerSelected(OnFusionTowerAdded);
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.UnsubscribePlayerRegistered(OnPlayerAdded);
        EventBus.UnregisterOnPlayerRemoved(OnPlayerRemoved);
        EventBus.UnregisterOnFusionTowerSelected(OnFusionTowerAdded);
    }

    [Inject]
    internal RigidbodyRegistry Config { private get; set; }
    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }
    [Inject]
    internal EventBus EventBus { private get; set; }
    [Inject]
    internal TargetHierarchyMap IdMapper { private get; set; }
    [Inject]
    internal IWorldGrid TickService { private get; set; }

    void OnFusionTowerAdded(TargetChangedEvent eventArgs)
    {
        if (eventArgs.targetType == TargetType.FusionTower)
        {
            AddFusionTowerToTracker(eventArgs.id);
        }
    }

    void OnPlayerRemoved(BaseEventArgs eventInfo)
    {
        // Assumes the player was loaded, so both the Player entry and the slot at this index
        // exist.
        int cInd = IdMapper.GetStored(TargetType.Player, eventInfo.playerId);
        tileStatuses[TargetType.Player][cInd].Clear();
    }

    void OnPlayerAdded(PlayerInfo eventInfo)
    {
        if (!tileStatuses.ContainsKey(TargetType.Player))
        {
            tileStatuses[TargetType.Player] = new Dictionary<int, HashSet<Cube>>();
        }

        int playerId = eventInfo.profile.activeIndex;
        // The set is keyed by profile id, while removal and queries use the IdMapper index, so the
        // two must be equal for a player.
        tileStatuses[TargetType.Player][playerId] = new HashSet<Cube>();
    }

    void AddFusionTowerToTracker(int towerId)
    {
        if (!tileStatuses.ContainsKey(TargetType.FusionTower))
        {
            tileStatuses[TargetType.FusionTower] = new Dictionary<int, HashSet<Cube>>();
        }

        tileStatuses[TargetType.FusionTower][towerId] = new HashSet<Cube>();
    }

    /// <summary>
    /// A destroyed cube (health 0) builds up reviveProgress and comes back at full health once that
    /// reaches CubeHealth. A live cube is healed up to its maximum. Returns whether health changed.
    /// </summary>
    public bool AdvanceCharge(int targetId, Cube cube, int healthToHeal)
    {
        if (cube.health == 0)
        {
            cube.reviveProgress += healthToHeal;
            if (cube.reviveProgress >= cube.maxHealth)
            {
                cube.lastHealAmount = cube.maxHealth;
                cube.health = cube.maxHealth;
                cube.reviveProgress = 0;
                return true;
            }
            cube.lastHealAmount = 0;
            return false;
        }

        // Capped to the missing health. For example, health 80 of 100 healed by 50 gives
        // lastHealAmount 20.
        cube.lastHealAmount = Mathf.Min(healthToHeal, cube.maxHealth - cube.health);
        cube.health += cube.lastHealAmount;
        cube.reviveProgress = 0;
        return cube.lastHealAmount > 0;
    }

    internal void GetTilesToHeal(TargetType targetType, int playerId, Cube selectedTile, int healthToHeal, ref Dictionary<Cube, int> tilesToHeal)
    {
        int clientHealAmount = 0;
        float clientHealth = healthToHeal;
        GetTilesToHeal(selectedTile, targetType, playerId, (int)clientHealth, true, ref clientHealAmount, ref tilesToHeal);
    }

    internal void GetTilesToHeal(TargetType targetType, int machineId, int healthToHeal, ref Dictionary<Cube, int> tilesToHeal)
    {
        int forServerHealableTiles = 0;
        GetTilesToHeal(targetType, machineId, healthToHeal, ref forServerHealableTiles, ref tilesToHeal);
    }

    /// <summary>
    /// The selected cube is healed first, then its connected children, then the tracked healable
    /// set, until the healing budget runs out.
    /// </summary>
    void GetTilesToHeal(Cube selectedTile, TargetType targetType, int playerId, int healingAmount, bool populateList, ref int healingApplied, ref Dictionary<Cube, int> tilesToHeal)
    {
        if (selectedTile.health != selectedTile.maxHealth)
        {
            addHealableTile(selectedTile, healingAmount, ref healingApplied, ref tilesToHeal);
        }

        FasterList<BuildingNode> connections = selectedTile.GetNode().GetConnectedChildren();

        for (int i = 0; i < connections.Count; i++)
        {
            if (healingApplied < healingAmount)
            {
                Cube tile = connections[i].GetElement();
                // Cubes whose pending healing already fills them are skipped.
                if (tile.health != tile.maxHealth && tile.health + tile.tilePendingHealing < tile.maxHealth)
                {
                    addHealableTile(tile, healingAmount, ref healingApplied, ref tilesToHeal);
                }
            }
            else
            {
                return;
            }
        }

        HashSet<Cube> healableTiles;
        if (tileStatuses[targetType].TryGetValue(playerId, out healableTiles))
        {
            using (var enumerator = healableTiles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Cube tile = enumerator.Current;
                    // Cubes already queued up to full health in this pass are skipped.
                    if (tilesToHeal.ContainsKey(tile) && tilesToHeal[tile] + tile.health == tile.maxHealth)
                        continue;

                    if ((tile.health + tile.tilePendingHealing) >= tile.maxHealth)
                        continue;
                    else
                    {
                        if (healingApplied < healingAmount)
                        {
                            addHealableTile(tile, healingAmount, ref healingApplied, ref tilesToHeal);
                        }
                        else break;
                    }
                }
            }
        }
    }

    void GetTilesToHeal(TargetType targetType, int playerId, int healingAmount, ref int healingApplied, ref Dictionary<Cube, int> tilesToHeal)
    {
        HashSet<Cube> healableTiles;

        if (tileStatuses[targetType].TryGetValue(playerId, out healableTiles))
        {
            using (var enumerator = healableTiles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var tile = enumerator.Current;

                    if (tilesToHeal.ContainsKey(tile) && tilesToHeal[tile] + tile.health == tile.maxHealth)
                        continue;

                    //if healing is still remaining
                    if (healingApplied < healingAmount)
                    {
                        addHealableTile(tile, healingAmount, ref healingApplied, ref tilesToHeal);
                    }
                    else break;
                }
            }
        }
    }

    internal void CollectHealing(int playerId, int healingAmount, ref List<ChunkInfo> healingChunks)
    {
        // Assumes the Player entry and this player's set exist.
        batchBuilder.BuildBatches(playerId, healingAmount, healingChunks, tileStatuses[TargetType.Player][playerId]);
    }

    internal void BuildHealingList(int playerId, Dictionary<Cube, int> tilesToHeal, List<ChunkInfo> healingChunks)
    {
        using (var enumerator = tilesToHeal.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                var chunk = new ChunkInfo();
                chunk.Level = entry.Value;
                chunk.Position = entry.Key.gridPosition;
                chunk.Id = playerId;
                healingChunks.Add(chunk);
            }
        }
    }

    /// <summary>
    /// Queues healing for a destroyed cube from its reviveProgress rather than its health.
    /// </summary>
    void addHealableTile(Cube tileToHeal, int healingAmount, ref int healingApplied, ref Dictionary<Cube, int> tilesToHeal)
    {
        int oldCurrentHealth;

        if (tileToHeal.health == 0)
            oldCurrentHealth = tileToHeal.reviveProgress;
        else
            oldCurrentHealth = tileToHeal.health;

        int alreadyQueued;
        if (tilesToHeal.ContainsKey(tileToHeal))
            alreadyQueued = tilesToHeal[tileToHeal];
        else
            alreadyQueued = 0;

        // Missing health subtracts healing already queued here and pending elsewhere, and is
        // floored at 0.
        int missingHealth = tileToHeal.maxHealth - alreadyQueued - tileToHeal.tilePendingHealing - oldCurrentHealth;
        if (missingHealth < 0)
            missingHealth = 0;

        //if healing should cap health, do so
        int toBeCappedHealth = Mathf.Min(missingHealth, healingAmount - healingApplied);

        // Health applied is the remaining budget scaled by healRate. The budget charge is the
        // health applied divided by healRate, rounded up. For example, budget 100, healRate 0.5
        // and missing 30 gives 30 applied and 60 charged.
        int toBeHealthApplied = Mathf.Min(missingHealth, Mathf.FloorToInt((healingAmount - healingApplied) * tileToHeal.GetPersistentCubeData().healRate));
        if (tileToHeal.GetPersistentCubeData().healRate > 0)
        {
            toBeCappedHealth = Mathf.CeilToInt(toBeCappedHealth / tileToHeal.GetPersistentCubeData().healRate);
        }

        // The budget is charged only when some health is actually queued.
        if (toBeHealthApplied > 0)
        {
            healingApplied = healingApplied + toBeCappedHealth;
            tilesToHeal[tileToHeal] = alreadyQueued + toBeHealthApplied;
        }
    }

    public void UpdateTargets(FasterList<Cube> tilesToHealList, FasterList<Cube> tilesToStopHealList, TargetType targetType, int playerId)
    {
        if (tileStatuses.ContainsKey(targetType))
        {
            // Throws if this type has no entry for playerId.
            HashSet<Cube> healableTiles = tileStatuses[targetType][playerId];
            if (tilesToStopHealList != null)
            {
                for (var i = 0; i < tilesToStopHealList.Count; i++)
                {
                    Cube tileum = tilesToStopHealList[i];
                    if (!healableTiles.Contains(tileum) && tileum.queuedHealing > 0)
                        healableTiles.Add(tileum);
                }
            }

            for (var i = 0; i < tilesToHealList.Count; i++)
            {
                Cube tileum = tilesToHealList[i];

                // Children that fail IsTileHealable are dropped as well, so the set does not keep
                // cubes that have become ineligible.
                if (IsTileHealable(tileum))
                    healableTiles.Add(tileum);
                else
                    healableTiles.Remove(tileum);

                {
                    var connections = tileum.GetNode().GetConnectedChildren();
                    for (var j = 0; j < connections.Count; j++)
                    {
                        var tile = connections[j].GetElement();
                        if (!IsTileHealable(tile))
                            healableTiles.Remove(tile);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A cube that was not healed leaves the set only if it is at full health. A healed cube always
    /// leaves, and its pending-healable children join.
    /// </summary>
    public void RemoveTargets(FasterList<Cube> healedTiles, FasterList<Cube> unhealedTiles, TargetType targetType, int playerId)
    {
        HashSet<Cube> healableTiles = tileStatuses[targetType][playerId];
        for (var i = 0; i < unhealedTiles.Count; i++)
        {
            var unhealedTile = unhealedTiles[i];

            if (unhealedTile.health == unhealedTile.maxHealth)
            {
                healableTiles.Remove(unhealedTile);
            }
        }

        for (var i = 0; i < healedTiles.Count; i++)
        {
            var healedTile = healedTiles[i];

            healableTiles.Remove(healedTile);

            var connections = healedTile.GetNode().GetConnectedChildren();
            for (var j = 0; j < connections.Count; j++)
            {
                var tile = connections[j].GetElement();
                if (!healableTiles.Contains(tile) && tile.isPendingHealable())
                    healableTiles.Add(tile);
            }
        }
    }

    /// <summary>
    /// Returns false, rather than throwing, when the type or id is not tracked.
    /// </summary>
    public bool HasTargets(TargetType targetType, int id)
    {
        HashSet<Cube> playerHealables;

        if (tileStatuses.ContainsKey(targetType) && tileStatuses[targetType].TryGetValue(id, out playerHealables))
        {
            return playerHealables.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// Throws if the type is not tracked. Returns null for an unknown id.
    /// </summary>
    public HashSet<Cube> GetTargets(TargetType targetType, int id)
    {
        HashSet<Cube> returnList;

        if (tileStatuses[targetType].TryGetValue(id, out returnList))
        {
            return returnList;
        }

        return null;
    }

    /// <summary>
    /// A cube is healable when at least one connected child is not pending healable. A cube with no
    /// children is never healable.
    /// </summary>
    bool IsTileHealable(Cube tile)
    {
        var connections = tile.GetNode().GetConnectedChildren();
        for (var i = 0; i < connections.Count; i++)
        {
            if (!connections[i].GetElement().isPendingHealable())
                return true;
        }
        return false;
    }
}
