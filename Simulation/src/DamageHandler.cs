/*
 * Collects cube damage into batches keyed first by target type and then by target id. Each
 * addition stops and restarts the batch's task. That task waits one frame, then passes the
 * accumulated cube lists to the target's ChunkMeshUpdater and empties them, so several hits within
 * one frame end in a single texture update. The player-removed listener is registered once
 * dependencies are injected and is removed when the framework is destroyed; it drops that player's
 * batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;
using Utility;

internal sealed class DamageHandler : IDependencyAware, IWaitForFrameworkDestruction
{
    void IDependencyAware.OnDependenciesInjected()
    {
        this.EventBus.AddPlayerRemovedListener(this.OnPlayerRemoved);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.EventBus.RemovePlayerRemovedListener(this.OnPlayerRemoved);
    }

    [Inject]
    internal EventBus EventBus
    {
        private get
        {
            return this.eventBus;
        }
        set
        {
            this.eventBus = value;
        }
    }

    [Inject]
    internal TargetHierarchyMap DamageIdLookup
    {
        private get
        {
            return this.damageIdLookup;
        }
        set
        {
            this.damageIdLookup = value;
        }
    }

    /// <summary>
    /// Only Player batches are affected. The player id is first mapped through DamageIdLookup to
    /// the key its batch was stored under, and removing a key that is absent does nothing.
    /// </summary>
    private void OnPlayerRemoved(BaseEventArgs args)
    {
        Dictionary<int, DamageHandler.DamageBatch> dictionary;
        if (this.batches.TryGetValue(TargetType.Player, out dictionary))
        {
            int num = this.DamageIdLookup.GetStored(TargetType.Player, args.playerId);
            dictionary.Remove(num);
        }
    }

    /// <summary>
    /// The context's HitLayer is the batch key here, while AddDamage uses the explicit targetId;
    /// both go into the same per-type dictionary. Candidates feed the destroy list and Targets feed
    /// the damage list.
    /// </summary>
    public void AddDamageFromRef(ref TargetingContext context)
    {
        DamageHandler.DamageBatch batch = this.GetOrCreateBatch(context.TargetType, context.HitLayer, context.Rigidbody.gameObject);
        batch.destroyEntries.AddRange(context.Candidates);
        batch.damageEntries.AddRange(context.Targets);
        this.RestartBatch(context.Rigidbody, batch);
    }

    public void AddDamage(Rigidbody rigidbody, FasterList<Cube> pendingCubes, FasterList<Cube> damagedCubes, int targetId, TargetType targetType)
    {
        DamageHandler.DamageBatch batch = this.GetOrCreateBatch(targetType, targetId, rigidbody.gameObject);
        batch.pendingEntries.AddRange(pendingCubes);
        batch.damageEntries.AddRange(damagedCubes);
        this.RestartBatch(rigidbody, batch);
    }

    /// <summary>
    /// Restarting before the task has run coalesces hits. For example, three hits in one frame
    /// restart the task three times, and the last run, one frame later, updates the textures once
    /// with the cubes from all three.
    /// </summary>
    private void RestartBatch(Rigidbody rigidbody, DamageHandler.DamageBatch batch)
    {
        batch.routine.Stop();
        batch.Start();
    }

    /// <summary>
    /// The target GameObject is used only when a batch is first created, to look up its
    /// ChunkMeshUpdater. Later calls for the same key reuse that first lookup.
    /// </summary>
    private DamageHandler.DamageBatch GetOrCreateBatch(TargetType targetType, int targetId, GameObject target)
    {
        Dictionary<int, DamageHandler.DamageBatch> dictionary;
        if (!this.batches.TryGetValue(targetType, out dictionary))
        {
            dictionary = new Dictionary<int, DamageHandler.DamageBatch>();
            this.batches[targetType] = dictionary;
        }
        DamageHandler.DamageBatch batch;
        if (!this.batches[targetType].TryGetValue(targetId, out batch))
        {
            batch = new DamageHandler.DamageBatch(new Func<DamageHandler.DamageBatch, IEnumerator>(this.CreateUpdateRoutine), target);
            dictionary[targetId] = batch;
        }
        return batch;
    }

    /// <summary>
    /// The one-frame yield gives further hits in the same frame time to join the batch before the
    /// update.
    /// </summary>
    private IEnumerator CreateUpdateRoutine(DamageHandler.DamageBatch batch)
    {
        yield return null;
        this.UpdateTextures(batch);
    }

    /// <summary>
    /// Pending cubes feed both texture updates. Each update is skipped when its lists are empty or
    /// the target has no ChunkMeshUpdater, but all three lists are cleared in every case, so the
    /// next batch starts empty.
    /// </summary>
    private void UpdateTextures(DamageHandler.DamageBatch batch)
    {
        FasterList<Cube> destroyEntries = batch.destroyEntries;
        FasterList<Cube> damageEntries = batch.damageEntries;
        FasterList<Cube> pendingEntries = batch.pendingEntries;
        ChunkMeshUpdater meshUpdater = batch.meshUpdater;
        if (damageEntries.Count > 0 || pendingEntries.Count > 0)
        {
            if (meshUpdater != null)
            {
                meshUpdater.UpdateDamageTexture(damageEntries, pendingEntries);
            }
        }
        if (destroyEntries.Count > 0 || pendingEntries.Count > 0)
        {
            if (meshUpdater != null)
            {
                meshUpdater.UpdateDestroyTexture(destroyEntries, pendingEntries);
            }
        }
        destroyEntries.Clear();
        pendingEntries.Clear();
        damageEntries.Clear();
    }

    /// <summary>
    /// The inner key is whatever the caller supplied: a target id from AddDamage or a hit layer
    /// from AddDamageFromRef.
    /// </summary>
    private Dictionary<TargetType, Dictionary<int, DamageHandler.DamageBatch>> batches = new Dictionary<TargetType, Dictionary<int, DamageHandler.DamageBatch>>(default(TargetTypeComparer));

    private EventBus eventBus;

    private TargetHierarchyMap damageIdLookup;

    /// <summary>
    /// Holds one target's accumulated cube lists, its mesh updater and the reusable task that
    /// flushes them.
    /// </summary>
    private sealed class DamageBatch
    {
        public DamageBatch(Func<DamageHandler.DamageBatch, IEnumerator> routineFactory, GameObject target)
        {
            this.destroyEntries = new FasterList<Cube>();
            this.damageEntries = new FasterList<Cube>();
            this.pendingEntries = new FasterList<Cube>();
            this.meshUpdater = target.GetComponent<ChunkMeshUpdater>();
            // The provider closure hands this batch to the factory, so every run of the task works
            // on this batch's own lists.
            this.routine = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(() => routineFactory(this));
        }

        internal void Start()
        {
            this.routine.Start(true);
        }

        public Svelto.Tasks.ITaskRoutine routine;

        public ChunkMeshUpdater meshUpdater;

        public FasterList<Cube> destroyEntries;

        public FasterList<Cube> pendingEntries;

        public FasterList<Cube> damageEntries;
    }
}
