/*
 * Keeps one tracked target per integer key and rebuilds its colliders in the late tick after it is
 * queued. QueueHitInfo and QueueTargets work only when given a non-empty list: they reweigh
 * bounds, adjust mass, then create or reuse the entry for the key. The entry is reinitialised with
 * the body, type, active flag and collider cache, which marks it for update. LateTick rebuilds
 * colliders for marked entries whose body exists and is active, using a layer and radius chosen
 * from type, activity and world-switch state. It drops entries whose body is gone.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;

sealed class TargetTracker : ILateTickable
{
    public TargetTracker()
    {
    }

    public void LateTick(float deltaTime)
    {
        // Keys are only collected during the loop, because removing from a dictionary while
        // enumerating it throws.
        foreach (KeyValuePair<int, TrackedTarget> data in targets)
        {
            TrackedTarget target = data.Value;

            // Unity's null comparison is also true once the body has been destroyed, so such
            // entries are dropped here.
            if (target.GetBody() == null)
            {
                removeList.Add(data.Key);
                continue;
            }

            if (target.needsUpdate)
            {
                Rigidbody rigidBody = target.GetBody();
                // A body on an inactive game object is skipped but still loses its flag below, so
                // it is not rebuilt until it is queued again.
                if (rigidBody != null && rigidBody.gameObject.activeSelf)
                {
                    bool isActive       = target.GetIsActive();
                    TargetType type     = target.GetTargetType();

                    // For example, an active ordinary target gets the active layer and radius 1.5.
                    // An inactive one gets radius 4 and either the target layer or the
                    // pending-switch layer.
                    int layer           = GetLayer(isActive, type);
                    float radius        = GetRadius(isActive, type);

                    target.GetOwner().BuildColliders(layer, radius, rigidBody.transform);
                }
                target.needsUpdate = false;
            }
        }

        //cleanup destroyed objects
        for (int i = 0; i < removeList.Count; i++)
            targets.Remove(removeList[i]);

        removeList.Clear();
    }

    public void QueueHitInfo(ref TargetingContext context)
    {
        // An empty candidate list leaves any existing entry untouched, so nothing is rebuilt for
        // it.
        if (context.Candidates.Count > 0)
        {
            context.ColliderCache.UpdateBoundsWeights(context.Candidates);
            PhysicsGroupUtility.AdjustMass(context.Rigidbody, context.Candidates, null);

            // Entries are keyed by HitLayer here and by target id in QueueTargets, and both share
            // one dictionary.
            TrackedTarget target = GetOrCreateTarget(context.HitLayer);
            // IsBlocked is stored as the active flag, so a blocked hit later gets the active layer
            // and the 1.5 radius.
            target.Initialize(context.Rigidbody, context.TargetType, context.IsBlocked, context.ColliderCache);
        }
    }

    public void QueueTargets(int targetId, Rigidbody body, FasterList<Cube> cubes, bool isActive,
                             PhysicsColliderCache colliderCache, TargetType type)
    {
        // An empty cube list skips reweighing, mass adjustment and queueing entirely.
        if (cubes.Count > 0)
        {
            colliderCache.RecomputeBoundsWeights(cubes);
            PhysicsGroupUtility.AdjustMass(body, null, cubes);

            TrackedTarget target = GetOrCreateTarget(targetId);
            target.Initialize(body, type, isActive, colliderCache);
        }
    }

    /// <summary>
    /// TeamBase and FusionTower take fixed layers whatever their activity. Other targets get the
    /// active layer, or else the normal or pending-switch layer depending on WorldSwitcher.
    /// </summary>
    static int GetLayer(bool isActive, TargetType type)
    {
        if (type == TargetType.TeamBase)
            return PhysicsLayers.TeamBaseLayer;
        if (type == TargetType.FusionTower)
            return PhysicsLayers.FusionTowerLayer;

        if (isActive)
            return PhysicsLayers.ActiveTargetLayer;
        if (WorldSwitcher.IsPendingSwitch() == false)
            return PhysicsLayers.TargetLayer;

        return PhysicsLayers.PendingSwitchTargetLayer;
    }

    static float GetRadius(bool isActive, TargetType type)
    {
        // Every case except an active ordinary target returns 4, including both world-switch
        // outcomes.
        if (type == TargetType.TeamBase || type == TargetType.FusionTower)
            return 4f;

        if (isActive)
            return 1.5f;
        if (WorldSwitcher.IsPendingSwitch())
            return 4f;

        return 4f;
    }

    /// <summary>
    /// An existing entry is reused, so queueing the same key twice before a late tick keeps only
    /// the later data.
    /// </summary>
    TrackedTarget GetOrCreateTarget(int targetId)
    {
        TrackedTarget target;
        if (!targets.TryGetValue(targetId, out target))
        {
            target = new TrackedTarget();
            targets[targetId] = target;
        }

        return target;
    }

    Dictionary<int, TrackedTarget> targets    = new Dictionary<int, TrackedTarget>();
    FasterList<int>                 removeList = new FasterList<int>();

    /// <summary>
    /// Per-key state. Initialize is the only caller of the private setters, and it always raises
    /// needsUpdate.
    /// </summary>
    sealed class TrackedTarget
    {
        /// <summary>
        /// Raised by Initialize and cleared by LateTick once the entry has been processed.
        /// </summary>
        public bool needsUpdate;

        bool                 _isActive;
        PhysicsColliderCache _owner;
        Rigidbody            _body;
        TargetType           _targetType;

        public bool GetIsActive()
        {
            return _isActive;
        }

        void SetIsActive(bool isActive)
        {
            _isActive = isActive;
        }

        public PhysicsColliderCache GetOwner()
        {
            return _owner;
        }

        void SetOwner(PhysicsColliderCache owner)
        {
            _owner = owner;
        }

        public Rigidbody GetBody()
        {
            return _body;
        }

        void SetBody(Rigidbody body)
        {
            _body = body;
        }

        public TargetType GetTargetType()
        {
            return _targetType;
        }

        void SetTargetType(TargetType targetType)
        {
            _targetType = targetType;
        }

        public void Initialize(Rigidbody body, TargetType targetType, bool isActive, PhysicsColliderCache owner)
        {
            needsUpdate = true;
            SetBody(body);
            SetTargetType(targetType);
            SetIsActive(isActive);
            SetOwner(owner);
        }
    }
}
