/*
 * Turns per-chunk hit lists into damage, cube removal and pooled particle effects for players,
 * team bases and fusion towers, and also tears down a player's target when the event bus reports
 * that player removed. ApplyHits walks the hit list in runs that share an owner id, applies damage
 * through processRayHit, then hands each run to destroyCubesForSpecificTarget, which builds a
 * TargetingContext and passes it to the injected services. Two scratch lists held as fields carry
 * the cubes of the current run between these methods, so each run relies on them being cleared
 * first. SetEffectPrefabs must be called before framework initialization, which preallocates the
 * pools those prefabs feed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;
using Svelto.Context;
using Svelto.IoC;

/// <summary>
/// Hooks into the framework lifecycle: it registers the player-removed handler after injection,
/// fills the effect pools on initialization and unregisters the handler on destruction.
/// </summary>
sealed class CubeEffectsController : IDependencyAware, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    [Inject] public TargetHierarchyMap TargetQuery { private get; set; }
    [Inject] public ComponentAssignService PlayerDataProvider { private get; set; }
    [Inject] public MachineTeleporter PrefabProvider { private get; set; }
    [Inject] public EntityEventHub TargetSyncService { private get; set; }
    [Inject] public GameObjectPool EffectPool { private get; set; }
    [Inject] public EventBus EventBus { private get; set; }
    [Inject] public CommandFactory2 ContextBuilder { private get; set; }
    [Inject] public ShieldTargetRegistry CubeStateService { private get; set; }
    [Inject] public TargetTracker DamageResolver { private get; set; }
    [Inject] public DamageHandler ShieldResolver { private get; set; }
    [Inject] public RigidbodyRegistry TargetRigidbodyProvider { private get; set; }
    [Inject] public TargetRegistry TargetTeamRules { private get; set; }
    [Inject] public TargetViewRegistry CubeMapProvider { private get; set; }
    [Inject] public TargetRegistry2 TargetValidator { private get; set; }
    [Inject] public BoardService BlockRegistry { private get; set; }
    [Inject] internal CubeGroupSelector CubeCollector { private get; set; }
    [Inject] internal CubeCountTracker DamageAccumulator { private get; set; }
    [Inject] internal CallbackRegistry CubeDamageApplier { private get; set; }

    /// <summary>
    /// Effect prefabs set by SetEffectPrefabs; each prefab's name is the key used for its
    /// EffectPool entries.
    /// </summary>
    GameObject m_DeadCubePrefabPlayer;

    /// <summary>
    /// Scratch list that processRayHit fills with cubes whose health reached 0. It is then extended
    /// with group cubes, and refilled with every remaining cube when a target is destroyed. It is
    /// cleared at the start of ApplyHits and at the start of each new owner run.
    /// </summary>
    readonly FasterList<Cube> m_BlocksLeftAlive = new FasterList<Cube>(100);
    /// <summary>
    /// Scratch list of hit cubes that still had health after damage; updateBlockStates drops any
    /// that later reach 0, and updateAfterDestruction resets their playerStats.
    /// </summary>
    readonly FasterList<Cube> m_BlocksDestroyed = new FasterList<Cube>(100);
    GameObject m_ProtoniumDestroy;
    GameObject m_ProtoniumDestroy_E;
    GameObject m_ProtoniumDestroy_N;
    GameObject m_DebrisPrefabPlayer;

    /// <summary>
    /// Copies the five prefab references; OnFrameworkInitialized reads each one's name, so this
    /// call has to come first.
    /// </summary>
    public void SetEffectPrefabs(DeadCubeEffectData effectData)
    {
        m_DeadCubePrefabPlayer = effectData.deadCubePrefabPlayer;
        m_ProtoniumDestroy = effectData.protoniumDestroy;
        m_ProtoniumDestroy_E = effectData.protoniumDestroy_E;
        m_ProtoniumDestroy_N = effectData.protoniumDestroy_N;
        m_DebrisPrefabPlayer = effectData.debrisPrefabPlayer;
    }

    /// <summary>
    /// Subscribes to player removal; OnFrameworkDestroyed unregisters the same handler so the bus
    /// stops calling into this instance.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.RegisterOnPlayerRemoved(onLocalOwnerDestroy);
    }

    /// <summary>
    /// Only players still known to TargetValidator are torn down; removal of an unknown id does
    /// nothing here.
    /// </summary>
    void onLocalOwnerDestroy(BaseEventArgs d)
    {
        if (TargetValidator.ContainsTarget(TargetType.Player, d.playerId))
        {
            destroyTarget(d.playerId, d.playerName, BlockRegistry, CubeMapProvider);
        }
    }

    /// <summary>
    /// Runs ApplyLayoutCommand for the target only when BlockRegistry still has a group root for
    /// its stored index, but always forwards the disconnect, with the target's name and view
    /// registry, to TargetSyncService.
    /// </summary>
    void destroyTarget(int targetID, string targetName, BoardService copiedLastFrameBlockRegistry, TargetViewRegistry killerInfo)
    {
        int targetIndex = TargetQuery.GetStored(TargetType.Player, targetID);
        GameObject effect = copiedLastFrameBlockRegistry.GetGroupRoot(TargetType.Player, targetIndex);
        if (effect != null)
        {
            var deathEffectBuilder = ContextBuilder.Build<ApplyLayoutCommand>();
            deathEffectBuilder.Inject(targetID);
            deathEffectBuilder.Execute();
        }

        TargetSyncService.HandlePlayerDisconnect(targetID, targetName, killerInfo);
    }

    /// <summary>
    /// Preallocates pool entries keyed by prefab name: 50 each for the player cube and debris
    /// effects, 20 for each of the three protonium variants and 4 for the explosion prefab. Each
    /// later Use call for a prefab passes the same key and lambda pair.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        EffectPool.Preallocate(m_DeadCubePrefabPlayer.name, 50, () => EffectPool.AddRecycleOnDisableForParticles(m_DeadCubePrefabPlayer, true, true));
        EffectPool.Preallocate(m_ProtoniumDestroy.name, 20, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy, true, true));
        EffectPool.Preallocate(m_ProtoniumDestroy_E.name, 20, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy_E, true, true));
        EffectPool.Preallocate(m_ProtoniumDestroy_N.name, 20, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy_N, true, true));
        EffectPool.Preallocate(m_DebrisPrefabPlayer.name, 50, () => EffectPool.AddRecycleOnDisableForParticles(m_DebrisPrefabPlayer, true, true));
        EffectPool.Preallocate(PrefabProvider.deadCubeProtonumPrefab.name, 4, () => EffectPool.AddRecycleOnDisableForParticles(PrefabProvider.deadCubeProtonumPrefab, true, true));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.UnregisterOnPlayerRemoved(onLocalOwnerDestroy);
    }

    /// <summary>
    /// Returns true when any processed owner group counts as a player by TargetTeamRules. Hits are
    /// grouped only by consecutive equal Id values, so an id that reappears later starts a separate
    /// run; for ids [5, 5, 7, 5], owner 5 is flushed twice, once for the first two hits and once
    /// for the last.
    /// </summary>
    public bool ApplyHits(List<ChunkInfo> blockDamage, int targetId, float damage, TargetType targetType)
    {
        int targetIndex;
        bool hitPlayer = false;

        m_BlocksLeftAlive.Clear();
        m_BlocksDestroyed.Clear();
        // targetId is resolved as a player index and passed on as the shooter index for every hit
        // and group.
        targetIndex = TargetQuery.GetValue(TargetType.Player, targetId);
        // -1 with a null grid means no group is open yet; with an empty list the final flush sees
        // a null grid and returns false.
        int previousOwnerId = -1;
        IWorldGrid targetGrid = null;

        // The first entry opens the first run. Its hits are applied only if the owner is in
        // TargetQuery and its index passes TargetValidator; otherwise the grid stays null and the
        // whole run is skipped.
        if (blockDamage.Count > 0)
        {
            ChunkInfo entry = blockDamage[0];

            previousOwnerId = entry.Id;
            if (TargetQuery.Contains(targetType, previousOwnerId))
            {
                int previousEntryTargetIndex = TargetQuery.GetValue(targetType, previousOwnerId);
                if (TargetValidator.ContainsTarget(targetType, previousEntryTargetIndex))
                {
                    targetGrid = CubeMapProvider.GetView(targetType, previousOwnerId);
                    processRayHit(targetGrid, entry, damage, targetIndex);
                }
            }
        }

        // Starts at 1 because entry 0 was handled above.
        for (int i = 1; i < blockDamage.Count; i++)
        {
            ChunkInfo entry = blockDamage[i];

            if (entry.Id == previousOwnerId)
            {
                processRayHit(targetGrid, entry, damage, targetIndex);
            }
            else
            {
                // This is a new group, process the chunk
                hitPlayer |= destroyCubesForSpecificTarget(targetIndex, previousOwnerId, targetGrid, targetType);

                // Reset the state variables
                previousOwnerId = entry.Id;
                targetGrid = null;
                // Clearing after the flush keeps one run's cubes out of the next run's
                // destruction.
                m_BlocksLeftAlive.Clear();
                m_BlocksDestroyed.Clear();

                if (TargetQuery.Contains(targetType, previousOwnerId))
                {
                    int previousEntryTargetIndex = TargetQuery.GetValue(targetType, previousOwnerId);
                    if (TargetValidator.ContainsTarget(targetType, previousEntryTargetIndex))
                    {
                        targetGrid = CubeMapProvider.GetView(targetType, previousOwnerId);
                        processRayHit(targetGrid, entry, damage, targetIndex);
                    }
                }
            }
        }

        // Flushes the last open run, which the loop never closes.
        hitPlayer |= destroyCubesForSpecificTarget(targetIndex, previousOwnerId, targetGrid, targetType);

        return hitPlayer;
    }

    /// <summary>
    /// Hits on a null grid or on an already destroyed cube are ignored. After ApplyDamage, a cube
    /// at health 0 goes into m_BlocksLeftAlive, and one with health left goes into
    /// m_BlocksDestroyed.
    /// </summary>
    void processRayHit(IWorldGrid targetGrid, ChunkInfo hit, float damage, int shooterIndex)
    {
        if (targetGrid != null)
        {
            Cube block = targetGrid.GetChunkData(hit.Position).GetOwner();
            if (!block.IsDestroyed())
            {
                CubeDamageApplier.ApplyDamage(hit.Id, block, hit.Level, hit.IsActive, damage, shooterIndex);
                if (block.health == 0)
                {
                    m_BlocksLeftAlive.Add(block);
                }
                else
                {
                    m_BlocksDestroyed.Add(block);
                }
            }
        }
    }

    /// <summary>
    /// Returns false, with no side effects, when the grid, the rigidbody or its transform is
    /// missing. Otherwise it returns whether TargetTeamRules counts the target as a player, whether
    /// or not the target was destroyed.
    /// </summary>
    bool destroyCubesForSpecificTarget(int shooterIndex, int targetId, IWorldGrid targetGrid, TargetType targetType)
    {
        if (targetGrid == null)
        {
            return false;
        }

        // The pending count is read before updateAfterDestruction removes any cube, so the
        // differences below compare the grid's size before this run with the number of cubes dying
        // in it.
        int cubeCount = targetGrid.GetPendingEntities().Count;
        int targetIndex = TargetQuery.GetValue(targetType, targetId);
        Rigidbody targetRigidbody = TargetRigidbodyProvider.Get(targetType, targetId);
        if (targetRigidbody == null)
        {
            return false;
        }

        Transform targetTransform = targetRigidbody.transform;
        if (targetTransform == null)
        {
            // The missing transform is logged as an exception rather than thrown, and the run is
            // dropped.
            Utility.Console.LogException(new Exception(ResourceStrings.Lookup(-700111706)));
            return false;
        }

        bool isPlayer = TargetTeamRules.IsPlayer(targetType, targetIndex);
        // updateBlockStates zeroes the extra cubes that CubeCollector picks for the dying cubes
        // and appends them to m_BlocksLeftAlive.
        FasterList<Cube> groupCubes = CubeCollector.SelectGroupCubes(targetType, targetId, targetIndex, m_BlocksLeftAlive);
        updateBlockStates(groupCubes);

        bool targetDestroyed;
        // A player counts as destroyed when DamageAccumulator's progress reaches 0 after the
        // removed cubes are recorded. Any other target counts as destroyed when at most one cube
        // would remain; for example, 10 pending cubes with 9 dying gives 1, which destroys the
        // target.
        if (targetType == TargetType.Player)
        {
            DamageAccumulator.OnCubesRemoved(shooterIndex, targetIndex, m_BlocksLeftAlive);
            targetDestroyed = DamageAccumulator.GetProgress(targetIndex) <= 0f;
        }
        else
        {
            targetDestroyed = cubeCount - m_BlocksLeftAlive.Count <= 1;
        }

        // Damage holds the shooter index, Range the target index and HitLayer the target id, and
        // updateAfterDestruction reads them under these names. IsFriendly starts false and is set
        // true only for the whole-target pass.
        TargetingContext destruction = new TargetingContext();
        destruction.IsFriendly = false;
        destruction.IsBlocked = isPlayer;
        destruction.Damage = shooterIndex;
        destruction.Range = targetIndex;
        destruction.HitLayer = targetId;
        destruction.WorldGrid = targetGrid;
        destruction.Rigidbody = targetRigidbody;
        destruction.ColliderCache = PlayerDataProvider.GetAssigned(targetType, targetId);
        destruction.Transform = targetRigidbody.transform.parent;
        // Candidates and Targets refer to the scratch lists themselves, so later refills of those
        // lists are seen through the context.
        destruction.Candidates = m_BlocksLeftAlive;
        destruction.Targets = m_BlocksDestroyed;
        destruction.TargetType = targetType;

        // The partial pass runs whenever fewer cubes are dying than the grid held, including when
        // none are dying.
        if (cubeCount - m_BlocksLeftAlive.Count > 0)
        {
            updateAfterDestruction(ref destruction);
        }

        // This runs after the partial pass, so a destroyed target first has its dying cubes
        // removed and then the rest exploded.
        if (targetDestroyed)
        {
            destruction.IsFriendly = true;
            updateAfterDestructionWhenNoBlocksLeft(ref destruction);
        }

        return isPlayer;
    }

    /// <summary>
    /// Zeroes and appends each cube from the given list, then prunes from m_BlocksDestroyed any
    /// cube now at health 0. The prune walks backwards because UnorderredRemoveAt fills the gap
    /// with the last element, which a forward walk would skip.
    /// </summary>
    void updateBlockStates(FasterList<Cube> blocksLeftAlive)
    {
        for (int index = 0; index < blocksLeftAlive.Count; index++)
        {
            prepareBlockBeforeMeshUpdate(blocksLeftAlive[index]);
            m_BlocksLeftAlive.Add(blocksLeftAlive[index]);
        }

        for (int index = m_BlocksDestroyed.Count - 1; index >= 0; index--)
        {
            if (m_BlocksDestroyed[index].health == 0)
            {
                m_BlocksDestroyed.UnorderredRemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Removes the dying cubes from the grid and spawns their effects, then passes the context to
    /// the hit, damage, target-state and entity-change services. playerStats on both lists is reset
    /// to 0 only after these calls, so any of them that reads it still sees the values gathered by
    /// prepareBlockBeforeMeshUpdate.
    /// </summary>
    void updateAfterDestruction(ref TargetingContext destruction)
    {
        if (m_BlocksLeftAlive.Count > 0)
        {
            unregisterBlocksInBlockRegistry(m_BlocksLeftAlive, destruction.WorldGrid);
            SpawnCubeEffects(m_BlocksLeftAlive, destruction.Rigidbody, destruction.TargetType, destruction.Range);
        }
        DamageResolver.QueueHitInfo(ref destruction);
        ShieldResolver.AddDamageFromRef(ref destruction);
        CubeStateService.UpdateTargets(m_BlocksLeftAlive, m_BlocksDestroyed, destruction.TargetType, destruction.HitLayer);
        TargetSyncService.DispatchEntityChange(ref destruction);

        for (int index = 0; index < m_BlocksDestroyed.Count; index++)
        {
            m_BlocksDestroyed[index].playerStats = 0;
        }

        for (int index = 0; index < m_BlocksLeftAlive.Count; index++)
        {
            m_BlocksLeftAlive[index].playerStats = 0;
        }
    }

    /// <summary>
    /// Explodes at the rigidbody's centre of mass, then zeroes every cube still pending in the grid
    /// and reuses the scratch lists to spawn effects for all of them, with m_BlocksDestroyed left
    /// empty. Team bases and fusion towers also get their destroy texture updated when a
    /// ChunkMeshUpdater is present. A player's parent object is deactivated after the change is
    /// dispatched.
    /// </summary>
    void updateAfterDestructionWhenNoBlocksLeft(ref TargetingContext destruction)
    {
        SpawnExplosionAt(destruction.Rigidbody.worldCenterOfMass);

        HashSet<Cube> remainingCubes = destruction.WorldGrid.GetPendingEntities();

        if (remainingCubes.Count > 0)
        {
            m_BlocksLeftAlive.Clear();
            m_BlocksDestroyed.Clear();

            foreach (var block in remainingCubes)
            {
                prepareBlockBeforeMeshUpdate(block);
                m_BlocksLeftAlive.Add(block);
            }

            if (destruction.TargetType == TargetType.TeamBase || destruction.TargetType == TargetType.FusionTower)
            {
                var chunkMeshUpdater = destruction.Rigidbody.GetComponent<ChunkMeshUpdater>();

                if (chunkMeshUpdater != null)
                    chunkMeshUpdater.UpdateDestroyTexture(m_BlocksLeftAlive, null);
            }

            SpawnCubeEffects(m_BlocksLeftAlive, destruction.Rigidbody, destruction.TargetType, destruction.Range);
        }

        TargetSyncService.DispatchEntityChange(ref destruction);

        if (destruction.TargetType == TargetType.Player)
        {
            destruction.Transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the remaining health into playerStats and zeroes health; for example, health 30 with
    /// playerStats 5 becomes health 0 with playerStats 35.
    /// </summary>
    void prepareBlockBeforeMeshUpdate(Cube block)
    {
        block.playerStats += block.health;
        block.health = 0;
    }

    /// <summary>
    /// For each cube, looks up the grid cell at its position, zeroes the owner's health and heat
    /// time, and removes the owner from the grid. It then hides the cell's target object, when
    /// present, and detaches the children of the cube's node.
    /// </summary>
    void unregisterBlocksInBlockRegistry(FasterList<Cube> destroyedCubes, IWorldGrid registry)
    {
        for (int index = 0; index < destroyedCubes.Count; index++)
        {
            var block = registry.GetChunkData(destroyedCubes[index].gridPosition);
            block.GetOwner().health = 0;
            block.GetOwner().lastHeatupTime = 0f;
            registry.RemoveCube(block.GetOwner());
            if (block.GetTarget() != null)
            {
                block.GetTarget().SetActive(false);
            }
            destroyedCubes[index].GetNode().DetachChildren();
        }
    }

    /// <summary>
    /// Spawn materials coming out of destroyed cubes
    /// </summary>
    public void SpawnCubeEffects(FasterList<Cube> destroyedCubes, Rigidbody weaponOwnerLoadout, TargetType targetType, int targetID)
    {
        // Both team groups are read before the empty check; myTeam is the local player's group.
        int otherTeam = TargetTeamRules.GetGroup(targetType, targetID);
        int myTeam = TargetTeamRules.GetGroup(TargetType.Player, TargetTeamRules.GetPlayerId());
        int destroyedCubesCount = destroyedCubes.Count;

        if (destroyedCubesCount == 0)
            return;

        // Chunk size grows with the count: under 50 cubes use 10 in burst mode, under 200 use 20,
        // under 1000 use 100, and larger counts use a tenth, so 1500 cubes give chunks of 150.
        bool burstDestruction = false;
        int maxChunkSize;
        if (destroyedCubesCount < 50)
        {
            maxChunkSize = 10;
            burstDestruction = true;
        }
        else if (destroyedCubesCount < 200)
        {
            maxChunkSize = 20;
        }
        else if (destroyedCubesCount < 1000)
        {
            maxChunkSize = 100;
        }
        else
        {
            maxChunkSize = destroyedCubesCount / 10;
        }

        int index = 0;

        // In burst mode, each non-chassis cube on a player gets its own debris effect and is not
        // counted. Chassis cubes, and every cube of a base or tower, are counted in groups of 10.
        // Each group emits one effect at its first cube, or one protonium particle at its tenth
        // cube for bases and towers. For example, 23 chassis cubes give effects of 10, 10 and 3.
        if (burstDestruction)
        {
            Cube referenceBlock = null;
            foreach (var cube in destroyedCubes)
            {
                if (targetType != TargetType.TeamBase && 
                    targetType != TargetType.FusionTower && 
                    cube.GetPersistentCubeData().category != CubeCategory.Chassis)
                {
                    spawnMaterialParticle(cube, weaponOwnerLoadout, targetType);
                    continue;
                }

                if (referenceBlock == null)
                {
                    referenceBlock = cube;
                }
                
                ++index;
                if (index == maxChunkSize)
                {
                    if (targetType == TargetType.TeamBase || 
                        targetType == TargetType.FusionTower)
                    {
                        spawnSingleProtonumParticle(cube, weaponOwnerLoadout, targetType, myTeam, otherTeam);
                    }
                    else
                    {
                        spawnNetworkedLogicEffect(referenceBlock, maxChunkSize, weaponOwnerLoadout, targetType, myTeam, otherTeam);
                    }

                    referenceBlock = null;
                    index = 0;
                }
            }

            // Emits the leftover partial group, sized by index.
            if (referenceBlock != null)
            {
                if (targetType == TargetType.TeamBase ||
                    targetType == TargetType.FusionTower)
                {
                    // Spawn single particle, since we don't really need multiple particle effects for power plants
                    spawnSingleProtonumParticle(referenceBlock, weaponOwnerLoadout, targetType, myTeam, otherTeam);
                }
                else
                {
                    spawnNetworkedLogicEffect(referenceBlock, index, weaponOwnerLoadout, targetType, myTeam, otherTeam);
                }
            }
        }
        else
        {
            // Emits one effect per chunk at the chunk's first cube, with the last chunk clamped;
            // 250 cubes with chunk size 100 give chunks of 100, 100 and 50.
            while (index < destroyedCubesCount)
            {
                int chunkSize = Mathf.Min(maxChunkSize, destroyedCubesCount - index);
                if (targetType == TargetType.TeamBase ||
                    targetType == TargetType.FusionTower)
                {
                    spawnSingleProtonumParticle(destroyedCubes[index], weaponOwnerLoadout, targetType, myTeam, otherTeam);
                }
                else
                {
                    spawnNetworkedLogicEffect(destroyedCubes[index], chunkSize, weaponOwnerLoadout, targetType, myTeam, otherTeam);
                }

                index += maxChunkSize;
            }
        }
    }

    public GameObject SpawnExplosionAt(Vector3 position)
    {
        // Takes the explosion instance from the pool by prefab name, then moves it to the position
        // and activates it.
        var effect = EffectPool.Use(PrefabProvider.deadCubeProtonumPrefab.name, () => EffectPool.AddRecycleOnDisableForParticles(PrefabProvider.deadCubeProtonumPrefab, true, true));
        effect.transform.position = position;
        effect.SetActive(true);

        return effect;
    }

    /// <summary>
    /// Spawns the logic particle for the massive amount of exploded blocks.
    /// </summary>
    void spawnNetworkedLogicEffect(Cube cube, int chunkSize, Rigidbody weaponOwnerLoadout, TargetType targetType, int myTeam, int otherTeam)
    {
        const float MAX_BLOCK_SCALE = 0.6666f;
        GameObject effect = getEffectParticle(targetType, myTeam, otherTeam);
        effect.SetActive(true);

        Transform effectTransform = effect.transform;

        // The position comes from the cube's grid position mapped through the owning rigidbody's
        // transform.
        effectTransform.position = VoxelMath.GetWorldPosition(weaponOwnerLoadout.transform, cube.gridPosition, targetType);

        foreach (Transform child in effectTransform)
        {
            var particles = child.GetComponent<ParticleSystem>();
            if (particles)
            {
                child.localScale = Vector3.one * (getMaxScaleValueForCubeChunks(chunkSize) * MAX_BLOCK_SCALE);
                particles.GetComponent<Renderer>().material.SetColor("_TintColor", cube.Color);
                particles.Emit(chunkSize);
            }
        }
    }

    /// <summary>
    /// Places pooled debris at the cube's grid offset, rotated by the owner transform's rotation
    /// and added to its position.
    /// </summary>
    void spawnMaterialParticle(Cube cube, Rigidbody weaponOwnerLoadout, TargetType targetType)
    {
        Transform targetTransform = weaponOwnerLoadout.transform;

        var debris = EffectPool.Use(m_DebrisPrefabPlayer.name, () => EffectPool.AddRecycleOnDisableForParticles(m_DebrisPrefabPlayer, true, true));
        debris.SetActive(true);

        Transform debrisTransform = debris.transform;
        debrisTransform.position = targetTransform.position + targetTransform.rotation * VoxelMath.ToWorldPosition(cube.gridPosition, targetType);
    }

    /// <summary>
    /// Unlike the chunk effect, this plays the pooled object's own ParticleSystem, with no scaling,
    /// tint or emit count.
    /// </summary>
    void spawnSingleProtonumParticle(Cube cube, Rigidbody weaponOwnerLoadout, TargetType targetType, int myTeam, int otherTeam)
    {
        Transform targetTransform = weaponOwnerLoadout.transform;

        GameObject effect = getEffectParticle(targetType, myTeam, otherTeam);
        effect.SetActive(true);

        Transform effectTransform = effect.transform;
        effectTransform.position = VoxelMath.GetWorldPosition(targetTransform, cube.gridPosition, targetType);

        ParticleSystem particles = effect.GetComponent<ParticleSystem>(); 
        particles.Play();
    }

    /// <summary>
    /// Players get the player cube effect. Bases and towers get the neutral variant when otherTeam
    /// is -1, the enemy variant when the groups differ, and the own-team variant otherwise.
    /// </summary>
    GameObject getEffectParticle(TargetType targetType, int myTeam, int otherTeam)
    {
        if (targetType == TargetType.Player)
        {
            return EffectPool.Use(m_DeadCubePrefabPlayer.name, () => EffectPool.AddRecycleOnDisableForParticles(m_DeadCubePrefabPlayer, true, true));
        }
        if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
        {
            if (otherTeam == -1)
            {
                return EffectPool.Use(m_ProtoniumDestroy_N.name, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy_N, true, true));
            }
            if (myTeam != otherTeam)
            {
                return EffectPool.Use(m_ProtoniumDestroy_E.name, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy_E, true, true));
            }
            return EffectPool.Use(m_ProtoniumDestroy.name, () => EffectPool.AddRecycleOnDisableForParticles(m_ProtoniumDestroy, true, true));
        }

        return m_DeadCubePrefabPlayer;
    }

    float getMaxScaleValueForCubeChunks(float cubeChunks)
    {
        return cubeChunks / 7.1509414e+08f;
    }
}
