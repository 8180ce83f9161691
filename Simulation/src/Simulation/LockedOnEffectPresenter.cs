/*
 * Keeps one pooled arrow for each enemy locked onto the local player, fixed at the local machine's
 * center of mass and turned every tick toward that enemy. ApplyLockOnEffectFromPlayer matches the
 * shown arrows to the current lock set, SpawnLockedEffect places a new arrow and records the
 * enemy's rigidbody, and Tick re-aims them all. gameObjects and rigidbodies share their keys, and
 * Setup must run after injection and before the first call.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.Ticker;
using UnityEngine;
using Svelto.ES;
using Svelto.IoC;

namespace Simulation
{
    public class LockedOnEffectPresenter : IDependencyAware, ITickable
    {
        /// <summary>
        /// Only the keys of lockedObjectIds are read. Stale ids are gathered first and removed in a
        /// second pass, because a dictionary cannot change while its keys are enumerated. Example:
        /// shown {3,5} and locked {5,7} hides and drops arrow 3, keeps 5 and spawns 7.
        /// </summary>
        public void ApplyLockOnEffectFromPlayer(Dictionary<int, int> lockedObjectIds)
        {
            tempLockedTargetIds.Clear();
            foreach (int id in gameObjects.Keys)
            {
                if (!lockedObjectIds.ContainsKey(id))
                {
                    tempLockedTargetIds.Add(id);
                }
            }

            FasterListEnumerator<int> listEnumerator = tempLockedTargetIds.GetEnumerator();

            while (listEnumerator.MoveNext())
            {
                int id = listEnumerator.Current;
                GameObject lockedEffect = gameObjects[id];
                // Deactivating the arrow is the only release step here, and both maps drop the id
                // so Tick no longer touches it.
                lockedEffect.SetActive(false);
                gameObjects.Remove(id);
                rigidbodies.Remove(id);
            }

            // When the shown count equals the limit, no arrows are added, even for new locks.
            if (gameObjects.Count == maximumLockEffects)
            {
                return;
            }

            foreach (int id in lockedObjectIds.Keys)
            {
                if (!gameObjects.ContainsKey(id))
                {
                    gameObjects[id] = SpawnLockedEffect(id);
                }
            }


        }

        void ITickable.Tick(float time)
        {
            if (gameObjects.Count > 0)
            {
                UpdateLockEffectsRotation();
            }
        }

        /// <summary>
        /// Both maps are created here, so nothing may apply locks or tick before injection
        /// completes.
        /// </summary>
        void IDependencyAware.OnDependenciesInjected()
        {
            gameObjects = new Dictionary<int, GameObject>();
            rigidbodies = new Dictionary<int, Rigidbody>();
        }

        internal void Setup(GameObject lockedEffect, int maxLockedEffects)
        {
            this.lockedEffect = lockedEffect;
            maximumLockEffects = maxLockedEffects;
            // The reusable removal list is null until Setup runs.
            tempLockedTargetIds = new FasterList<int>(maximumLockEffects);
            PreallocateLockedEffects();
        }

        #region PreallocateMemory

        private void PreallocateLockedEffects()
        {
            EffectPool.Preallocate(lockedEffect.name, maximumLockEffects, InstantiateLockedEffect);
        }

        private GameObject InstantiateLockedEffect()
        {
            return EffectPool.AddRecycleOnDisableForGameObject(lockedEffect, true, true);
        }

        /// <summary>
        /// Parents the arrow to the local player's rigidbody at its centerOfMass, which is in that
        /// body's local space. It then stores the locked enemy's rigidbody under the same id before
        /// the caller stores the arrow, and Tick relies on the two maps matching.
        /// </summary>
        private GameObject SpawnLockedEffect(int lockedObjectId)
        {
            GameObject lockEffect = EffectPool.Use(lockedEffect.name, () => EffectPool.AddRecycleOnDisableForParticles(lockedEffect, true, true));

            const TargetType targetType = TargetType.Player;
            int localPlayerId = PlayerMachineMapper.GetStored(targetType, LocalPlayerProvider.GetPlayerId());
            Rigidbody rb = RigidbodyLocator.Get(targetType, localPlayerId);
            lockEffect.transform.parent = rb.transform;
            lockEffect.transform.localPosition = rb.centerOfMass;
            int lockedPlayerId = PlayerMachineMapper.GetStored(targetType, lockedObjectId);
            rigidbodies[lockedObjectId] = RigidbodyLocator.Get(targetType, lockedPlayerId);

            // update rotation
            Vector3 worldspaceCenterOfMass = rigidbodies[lockedObjectId].worldCenterOfMass;
            lockEffect.transform.LookAt(worldspaceCenterOfMass, Vector3.up);
            lockEffect.SetActive(true);
            return lockEffect;
        }
        #endregion

        #region LookForMechanics

        /// <summary>
        /// Aims each arrow with the camera's right as the up hint. When the absolute dot of the
        /// arrow's forward and that right exceeds 0.9, about 26 degrees from that axis, the hint is
        /// nearly parallel to the aim, so it re-aims with the camera's up. Example: a dot of -0.95
        /// gives 0.95, which switches.
        /// </summary>
        void UpdateLockEffectsRotation()
        {
            foreach (var pair in gameObjects)
            {
                GameObject lockObject = gameObjects[pair.Key];
                Vector3 worldspaceCenterOfMass = rigidbodies[pair.Key].worldCenterOfMass;
                lockObject.transform.LookAt(worldspaceCenterOfMass, Camera.main.transform.right);
                float dotProduct = Vector3.Dot(lockObject.transform.forward, Camera.main.transform.right);
                float value = Mathf.Abs(dotProduct);
                if (value > dotLimitRange)
                {
                    lockObject.transform.LookAt(worldspaceCenterOfMass, Camera.main.transform.up);
                }
            }
        }
        #endregion

        private Dictionary<int, GameObject> gameObjects;
        private Dictionary<int, Rigidbody> rigidbodies;

        private FasterList<int> tempLockedTargetIds;
        private GameObject lockedEffect;
        private int maximumLockEffects;

        [Inject]
        internal GameObjectPool EffectPool { get; set; }

        [Inject]
        internal TargetHierarchyMap PlayerMachineMapper { get; set; }

        [Inject]
        internal TargetRegistry LocalPlayerProvider { get; set; }

        [Inject]
        internal RigidbodyRegistry RigidbodyLocator { get; set; }

        private float dotLimitRange = 0.9f;
    }
}
