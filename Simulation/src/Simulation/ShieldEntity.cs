/*
 * Runs one pooled deployable shield. On injection it measures the x extent of its child colliders,
 * allocates the open and close coroutines and asks for shield module stats once weapon stats load.
 * Other systems drive it through the IPlayerProfile members, which read and write the owner, id,
 * module index, timings, collider and shader state. Reset aims the shield, starts the opening
 * animation and tells listeners. Spawn disables the collider and starts the closing animation,
 * which ends by returning the object to the team or enemy pool and deactivating it. Both
 * coroutines advance and reset the shared _timer.
 */
using System;
using System.Collections;
using Fabric;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using UnityEngine.Assertions;

namespace Simulation
{
    sealed class ShieldEntity : MonoBehaviour, IDependencyAware, IPlayerProfile, IWaitForFrameworkDestruction
    {
        [SerializeField] private GameObject  colliderToEnable;
        [SerializeField] private GameObject  shield;
        [SerializeField] private Renderer    shieldMaterial;
        [SerializeField] private Renderer    ringEffect;
        /// <summary>
        /// Durations are in seconds, because each animation compares them with a sum of
        /// Time.deltaTime.
        /// </summary>
        [SerializeField] private float       openTime = 0.5f;
        [SerializeField] private float       closeTime = 0.5f;
        [SerializeField] private float       ringOpenTime = 0.5f;
        [SerializeField] private float       ringCloseTime = 0.5f;
        /// <summary>
        /// Only read and written through GetStamina and SetStamina here.
        /// </summary>
        [SerializeField] private float       nearToCloseEffectStartTime = 6;
        /// <summary>
        /// Only read and written through GetShield and SetEnergy here.
        /// </summary>
        [SerializeField] private float       groundOffset;

        [Inject] internal IShieldEntityPool     shieldEntityPool             { private get; set; }
        [Inject] internal IServiceRequestFactory serviceFactory               { private get; set; }
        [Inject] internal TargetRegistry        playerTeamsContainer         { private get; set; }
        [Inject] internal WeaponStatsProvider   weaponStatsLoader            { private get; set; }

        private int                         _owner;
        private int                         _id;
        private int                         _moduleIndex;
        /// <summary>
        /// Cleared when the closing animation finishes, and exposed through IsJumping and
        /// SetJumping.
        /// </summary>
        private bool                        _enabled;
        private bool                        _justSpawned;
        private bool                        _raycastHit;
        private float                       _enableTime;
        /// <summary>
        /// Seconds elapsed in the current animation phase. Each phase resets it to 0 when it ends,
        /// so the next phase starts from zero.
        /// </summary>
        private float                       _timer;
        private bool                        _nearToCloseSoundPlayed;
        /// <summary>
        /// Starts as an empty delegate, so Reset can invoke it when no listener has been added.
        /// </summary>
        private Action<int, int, int>       _shieldSpawned = delegate { };
        /// <summary>
        /// Width of the union of child collider bounds along world x, returned by GetEnergy.
        /// </summary>
        private float                       _shieldHighness;
        private Vector3                     _finalPosition;
        private WeaponStatsData             _settings;
        private ITaskRoutine                _openTask;
        private ITaskRoutine                _closeTask;

        void IDependencyAware.OnDependenciesInjected()
        {
            // These tasks point at the two coroutines, and Reset and Spawn start them.
            _openTask  = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(OpenShieldTask);
            _closeTask = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(CloseShieldTask);

            // The object is switched on briefly so that GetComponentsInChildren, which skips
            // inactive objects by default, finds the colliders and they report real bounds.
            this.gameObject.SetActive(true);

            var c_Colliders = transform.GetComponentsInChildren<Collider>();
            // Seeds start at the opposite extremes, so the first collider sets both values.
            var highestPoint = float.MinValue;
            var lowestPoint = float.MaxValue;

            for (int i = 0; i < c_Colliders.Length; i++)
            {
                var collider = c_Colliders[i];
                var max      = collider.bounds.max.x;
                var min      = collider.bounds.min.x;

                if (max > highestPoint)
                {
                    highestPoint = max;
                }

                if (min < lowestPoint)
                {
                    lowestPoint = min;
                }
            }

            // Example: colliders spanning x from -1 to 0.5 and from 0 to 1.5 give 1.5 - (-1) =
            // 2.5. With no colliders, float.MinValue - float.MaxValue overflows to negative
            // infinity.
            _shieldHighness = highestPoint - lowestPoint;

            // The object stays hidden until the pool and Reset bring it back.
            this.gameObject.SetActive(false);

            // _settings stays at its default until weapon stats have loaded, so GetHealth reads a
            // default lifetime before then.
            weaponStatsLoader.WhenInitialized(GetModuleSetting);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            // Unregisters the callback so that a stats load after teardown does not call into this
            // object.
            weaponStatsLoader.RemoveWhenInitialized(GetModuleSetting);
        }

        void Start()
        {
            // Initial shader state: _CloseDegreeCut 0 leaves the shield closed, and a ring
            // _CloseDegree of 1 is the ring's rest value that OpenShieldTask returns to.
            this.shieldMaterial.material.SetFloat("_CloseDegreeCut", 0);
            this.shieldMaterial.material.SetFloat("_CloseDegree", 0);
            this.ringEffect.material.SetFloat("_CloseDegree", 1f);
        }

        IEnumerator CloseShieldTask()
        {
            EventManager.Instance.PostEvent("Fx_Module_Shield_Open_Loop", EventAction.StopSound, this.gameObject);
            EventManager.Instance.PostEvent("Fx_Module_Shield_Close", EventAction.PlaySound, this.gameObject);
            var closeDegree = 1f;
            // The value is computed before _timer advances, so the first frame writes 1. The loop
            // ends once _timer reaches closeTime and Lerp clamps to exactly 0. Example: with
            // closeTime 0.5 and _timer 0.25, the value is 0.5.
            while (closeDegree > 0)
            {
                closeDegree = Mathf.Lerp(1f, 0f, _timer / closeTime);
                shieldMaterial.material.SetFloat("_CloseDegreeCut", closeDegree);
                
                _timer += Time.deltaTime;
                yield return null;
            }

            // Resetting here means the next opening starts from zero elapsed time.
            _timer = 0;
            this._enabled = false;
            // The shield goes back to the pool that matches the owner's side: "SHIELD_TEAM" when
            // the owner is in the player's group, otherwise "SHIELD_ENEMY".
            if (playerTeamsContainer.IsSameGroupAsPlayer(TargetType.Player, _owner))
                shieldEntityPool.Recycle(this, "SHIELD_TEAM");
            else
                this.shieldEntityPool.Recycle(this, "SHIELD_ENEMY");
            // Clears the aim applied in Reset before the object is hidden.
            this.transform.rotation = Quaternion.Euler(Vector3.zero);
            shield.SetActive(false);
            this.gameObject.SetActive(false);
        }

        IEnumerator OpenShieldTask()
        {
            EventManager.Instance.PostEvent("Fx_Module_Shield_Open", EventAction.PlaySound, this.gameObject);
            var c_OpenDegree = 0f;
            // Opens the shield by raising _CloseDegreeCut from 0 to 1 over openTime. When it
            // finishes, the loop sound starts and the ring plays out and back.
            while (c_OpenDegree < 1f)
            {
                c_OpenDegree = Mathf.Lerp(0,1, _timer / openTime);
                
                shieldMaterial.material.SetFloat("_CloseDegreeCut", c_OpenDegree);
                
                _timer += Time.deltaTime;
                yield return null;
            }

            EventManager.Instance.PostEvent("Fx_Module_Shield_Open_Loop", EventAction.PlaySound, this.gameObject);

            _timer = 0;
            // The first loop already ends at exactly 1, and this restates the start value for the
            // ring loop.
            c_OpenDegree = 1f;

            // The ring _CloseDegree falls from 1 to 0 over ringOpenTime. The next loop needs it at
            // 0 to run, and raises it back to 1 over ringCloseTime.
            while (c_OpenDegree > 0f)
            {
                c_OpenDegree = Mathf.Lerp(1f, 0, _timer / ringOpenTime);
                ringEffect.material.SetFloat("_CloseDegree", c_OpenDegree);
                _timer += Time.deltaTime;
                yield return null;
            }

            _timer = 0;

            while (c_OpenDegree < 1f)
            {
                c_OpenDegree = Mathf.Lerp(0, 1, _timer / ringCloseTime);
                ringEffect.material.SetFloat("_CloseDegree", c_OpenDegree);
                _timer += Time.deltaTime;
                yield return null;
            }

            _timer = 0;
        }

        void IPlayerProfile.AddPositionListener(Action<int, int, int> listener)
        {
            _shieldSpawned += listener;
        }

        void IPlayerProfile.RemovePositionListener(Action<int, int, int> listener)
        {
            _shieldSpawned -= listener;
        }

        bool IPlayerProfile.IsCrouching()
        {
            return colliderToEnable.activeSelf;
        }

        void IPlayerProfile.SetCrouching(bool value)
        {
            colliderToEnable.SetActive(value);
        }

        bool IPlayerProfile.IsJumping()
        {
            return _enabled;
        }

        void IPlayerProfile.SetJumping(bool value)
        {
            _enabled = value;
        }

        float IPlayerProfile.GetSpeed()
        {
            return _enableTime;
        }

        void IPlayerProfile.SetSpeed(float value)
        {
            _enableTime = value;
        }

        bool IPlayerProfile.IsSprinting()
        {
            return shield.activeSelf;
        }

        void IPlayerProfile.SetSprinting(bool value)
        {
            shield.SetActive(value);
        }

        float IPlayerProfile.GetStamina()
        {
            return nearToCloseEffectStartTime;
        }

        void IPlayerProfile.SetStamina(float value)
        {
            nearToCloseEffectStartTime = value;
        }

        float IPlayerProfile.GetArmor()
        {
            return this.shieldMaterial.material.GetFloat("_CloseDegree");
        }

        void IPlayerProfile.SetArmor(float value)
        {
            this.shieldMaterial.material.SetFloat("_CloseDegree", value);
        }

        void IPlayerProfile.SetShield(float value)
        {
            // The near-to-close sound is posted once when the value rises above 0 and stopped once
            // when it returns to 0. The flag stops repeated calls from posting again. A negative
            // value changes neither, but the parameter below is always set.
            if (value > 0f && !_nearToCloseSoundPlayed)
            {
                EventManager.Instance.PostEvent("Fx_Module_Shield_Near_To_Close", EventAction.PlaySound, this.gameObject);
                _nearToCloseSoundPlayed = true;
            }
            else if (value == 0f && _nearToCloseSoundPlayed)
            {
                EventManager.Instance.PostEvent("Fx_Module_Shield_Near_To_Close", EventAction.StopSound, this.gameObject);
                _nearToCloseSoundPlayed = false;
            }

            EventManager.Instance.SetParameter("Fx_Module_Shield_Near_To_Close", "NEAR_TO_CLOSE", value, this.gameObject);
        }

        float IPlayerProfile.GetShield()
        {
            return this.groundOffset;
        }

        void IPlayerProfile.SetEnergy(float value)
        {
            this.groundOffset = value;
        }

        int IPlayerProfile.GetRank()
        {
            return _owner;
        }

        void IPlayerProfile.SetRank(int value)
        {
            _owner = value;
        }

        int IPlayerProfile.GetScore()
        {
            return _id;
        }

        void IPlayerProfile.SetScore(int value)
        {
            _id = value;
        }

        void IPlayerProfile.SetLives(int value)
        {
            _moduleIndex = value;
        }

        int IPlayerProfile.GetLives()
        {
            return _moduleIndex;
        }

        void IPlayerProfile.Reset()
        {
            // The shield is re-aimed only if it is more than 0.1 units from _finalPosition (0.01
            // squared) and _raycastHit is set.
            if (Vector3.SqrMagnitude(_finalPosition - transform.position) > 0.01f && _raycastHit)
            {
                transform.rotation = Quaternion.identity;
                // Setting identity first makes transform.up the world up, so the result is an
                // absolute rotation. Example: with the camera facing +z, the shield's up axis
                // points along +z.
                transform.rotation = Quaternion.FromToRotation(transform.up, Camera.main.transform.forward);
            }

            _openTask.Start();
            // Listeners receive owner, module index and id, in that order.
            _shieldSpawned(_owner, _moduleIndex, _id);
        }

        void IPlayerProfile.Spawn()
        {
            colliderToEnable.SetActive(false);
            // Closing ends in the pool recycle inside CloseShieldTask.
            _closeTask.Start();
        }

        float IPlayerProfile.GetHealth()
        {
            // Reads the stats fetched by GetModuleSetting.
            return _settings.shieldLifetime;
        }

        void IPlayerProfile.SetAlive(bool value)
        {
            _justSpawned = value;
        }

        bool IPlayerProfile.IsAlive()
        {
            return _justSpawned;
        }

        void IPlayerProfile.SetPosition(Vector3 value)
        {
            _finalPosition = value;
        }

        Vector3 IPlayerProfile.GetPosition()
        {
            return _finalPosition;
        }

        void IPlayerProfile.SetVelocity(Vector3 value)
        {
            transform.position = value;
        }

        Vector3 IPlayerProfile.GetVelocity()
        {
            return transform.position;
        }

        void IPlayerProfile.SetRotation(Quaternion value)
        {
            transform.rotation = value;
        }

        Quaternion IPlayerProfile.GetRotation()
        {
            return transform.rotation;
        }

        void IPlayerProfile.SetGrounded(bool value)
        {
            _raycastHit = value;
        }

        bool IPlayerProfile.IsGrounded()
        {
            return _raycastHit;
        }

        float IPlayerProfile.GetEnergy()
        {
            return _shieldHighness;
        }

        void GetModuleSetting()
        {
            // Every shield uses the medium ShieldModule stats.
            var weaponSub = new WeaponSubCategory(WeaponCategory.ShieldModule, WeaponSize.Medium);
            _settings     = weaponStatsLoader.GetWeaponStats(weaponSub);
        }

        void OnFailed(ServiceBehaviour behaviour) { }
    }
}
