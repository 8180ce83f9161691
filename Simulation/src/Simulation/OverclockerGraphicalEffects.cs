/*
 * Spawns a pooled level-up effect on a vehicle whenever the injected OverclockNotifier reports a
 * level change. It subscribes once its dependencies are injected and unsubscribes when the
 * framework is destroyed. The prefab and audio event come from RegisterLevelUpEffectData, which
 * OverclockLevelUpEffectData calls on Start and which also preallocates pool copies. OnLevelUp
 * reads that data, so it has to be registered before a level change arrives.
 */
using Svelto;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public class OverclockerGraphicalEffects : IDependencyAware, IWaitForFrameworkDestruction
    {
        private OverclockLevelUpEffectData _levelUpEffectData;

        [Inject]
        internal TargetRegistry2 OverclockerState
        {
            private get
            {
                return this._overclockerState;
            }
            set
            {
                this._overclockerState = value;
            }
        }

        [Inject]
        internal OverclockNotifier LevelEvents
        {
            private get
            {
                return this._levelEvents;
            }
            set
            {
                this._levelEvents = value;
            }
        }

        [Inject]
        internal GameObjectPool EffectPool
        {
            private get
            {
                return this._effectPool;
            }
            set
            {
                this._effectPool = value;
            }
        }

        [Inject]
        internal RigidbodyRegistry BodyProvider
        {
            private get
            {
                return this._bodyProvider;
            }
            set
            {
                this._bodyProvider = value;
            }
        }

        [Inject]
        internal TargetHierarchyMap TargetProvider
        {
            private get
            {
                return this._targetProvider;
            }
            set
            {
                this._targetProvider = value;
            }
        }

        [Inject]
        internal TargetRegistry AudioState
        {
            private get
            {
                return this._audioState;
            }
            set
            {
                this._audioState = value;
            }
        }

        void IDependencyAware.OnDependenciesInjected()
        {
            this.LevelEvents.LevelChanged += this.OnLevelUp;
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            this.LevelEvents.LevelChanged -= this.OnLevelUp;
        }

        /// <summary>
        /// Only players contained in OverclockerState get an effect. The pool is keyed by prefab
        /// name, and the lambda supplies how to build a new pooled copy that is recycled when
        /// disabled.
        /// </summary>
        private void OnLevelUp(int playerId, uint level, OverclockerLevelData levelData)
        {
            if (this.OverclockerState.ContainsTarget(TargetType.Player, playerId))
            {
                var _clockEffect = this.EffectPool.Use(this._levelUpEffectData.overclockEffectPrefab.name, () => this.EffectPool.AddRecycleOnDisableForGameObject(this._levelUpEffectData.overclockEffectPrefab, true, true));
                // The player id is mapped to a stored entity id, and the rigidbody is looked up by
                // that entity id rather than the player id.
                var _targetEntityId = this.TargetProvider.GetStored(TargetType.Player, playerId);
                var _tweetTransform = _clockEffect.transform;
                var _rigidBody = this.BodyProvider.Get(TargetType.Player, _targetEntityId);
                // Parenting before activation makes the effect follow the vehicle, sitting at its
                // centre of mass with no extra rotation.
                _tweetTransform.parent = _rigidBody.transform;
                _tweetTransform.localRotation = Quaternion.identity;
                _tweetTransform.localPosition = _rigidBody.centerOfMass;
                _clockEffect.SetActive(true);
                var _levelUpEffect = _clockEffect.GetComponent<LevelUpEffect>();
                _levelUpEffect.LevelUp();
                // The sound is posted only when AudioState.IsPlayer is false for this player, and
                // it is attached to the vehicle's game object.
                if (!this.AudioState.IsPlayer(TargetType.Player, playerId))
                {
                    Fabric.EventManager.Instance.PostEvent(this._levelUpEffectData.audioEffectName, Fabric.EventAction.PlaySound, null, _clockEffect.transform.parent.gameObject);
                }
            }
        }

        private TargetRegistry2 _overclockerState;

        private OverclockNotifier _levelEvents;

        private GameObjectPool _effectPool;

        private RigidbodyRegistry _bodyProvider;

        private TargetHierarchyMap _targetProvider;

        private TargetRegistry _audioState;

        public void RegisterLevelUpEffectData(OverclockLevelUpEffectData levelUpEffectData)
        {
            this._levelUpEffectData = levelUpEffectData;
            // Creates ten copies up front under the prefab's name with the same builder as
            // OnLevelUp, so both calls share one pool entry. A second registration replaces the
            // stored data and preallocates again.
            this.EffectPool.Preallocate(this._levelUpEffectData.overclockEffectPrefab.name, 10, () => this.EffectPool.AddRecycleOnDisableForGameObject(this._levelUpEffectData.overclockEffectPrefab, true, true));
        }
    }
}
