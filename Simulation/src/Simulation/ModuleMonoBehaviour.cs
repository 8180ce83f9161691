/*
 * Backs a weapon module on a vehicle: it holds the module's category, owner, last shot time and
 * firing flags behind interface methods, and raises listener callbacks when the module reports a
 * reload, is disabled, or becomes enabled again. ModuleType() and GetLevel() read what
 * SetWeaponSubCategory and SetOwner stored, so those setters must run first. Unity's OnEnable and
 * OnDisable drive the disabled and re-enabled events, and a shared flag keeps the two events
 * paired.
 */
using System;
using UnityEngine;

namespace Simulation
{
    internal sealed class ModuleMonoBehaviour : MonoBehaviour, ComponentBase, ITransformProvider, IModuleController, IWeaponSubCategoryComponent, IPowerModuleOwnerComponent
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked with no subscribers and
        /// needs no null check. Removing every listener still leaves that handler in place.
        /// </summary>
        event Action<ModuleType, int> _onModuleCanFire = (a, b) => { };
        event Action<ModuleType, IModuleController> _onModuleDestroyed = (a, b) => { };
        event Action<ModuleType, IModuleController> _onModuleEnabled = (a, b) => { };

        [SerializeField]
        private ModuleType          type;
        [SerializeField]
        private GameObject          readyToShotEffect;
        [SerializeField]
        private GameObject          particleShotEffect;
        [SerializeField]
        private GameObject          particleShotEffectEnemy;
        [SerializeField]
        private Material            fadeToMaterial;

        private float   _lastShotTime;
        private int     _owner;
        private bool    _fired;
        private bool    _alignmentRectifierActive;
        /// <summary>
        /// This flag is true after OnDisable has raised the destroyed event and stays true until
        /// OnEnable raises the enabled event. It stops either event from firing twice in a row.
        /// </summary>
        private bool    _previousDisabled;
        private WeaponSubCategory _weaponSubCategory;

        WeaponSubCategory IWeaponSubCategoryComponent.weaponSubCategory => _weaponSubCategory;
        int IPowerModuleOwnerComponent.ownerId => _owner;

        void IModuleController.AddModuleLevelListener(Action<ModuleType, int> listener)
        {
            _onModuleCanFire += listener;
        }
        void IModuleController.RemoveModuleLevelListener(Action<ModuleType, int> listener)
        {
            _onModuleCanFire -= listener;
        }
        void IModuleController.AddModuleListener(Action<ModuleType, IModuleController> listener)
        {
            _onModuleDestroyed += listener;
        }
        void IModuleController.RemoveModuleListener(Action<ModuleType, IModuleController> listener)
        {
            _onModuleDestroyed -= listener;
        }
        void IModuleController.AddModuleChangedListener(Action<ModuleType, IModuleController> listener)
        {
            _onModuleEnabled += listener;
        }
        void IModuleController.RemoveModuleChangedListener(Action<ModuleType, IModuleController> listener)
        {
            _onModuleEnabled -= listener;
        }

        ModuleType IModuleController.GetModuleType()
        {
            // The category is mapped by name: the weaponCategory value's name must also be a
            // ModuleType member, or Enum.Parse throws ArgumentException.
            return (ModuleType) Enum.Parse(typeof(ModuleType), _weaponSubCategory.weaponCategory.ToString());
        }
        WeaponSubCategory IModuleController.GetWeaponCategory()
        {
            return _weaponSubCategory;
        }
        void IModuleController.SetCooldown(float value)
        {
            _lastShotTime = value;
        }
        float IModuleController.GetCooldown()
        {
            return _lastShotTime;
        }

        /// <summary>
        /// Raises the can-fire event with the serialized type and the given frame count; nothing is
        /// stored here.
        /// </summary>
        void IModuleController.SetLevel(int reloadFramesCount)
        {
            _onModuleCanFire(type, reloadFramesCount);
        }

        Transform ITransformProvider.GetTransform()
        {
            return particleShotEffect.transform;
        }

        /// <summary>
        /// Reports the flag set by SetActive, so the result only changes through that call.
        /// </summary>
        bool IModuleController.IsOverheated()
        {
            return _fired;
        }

        void IModuleController.SetActive(bool value)
        {
            _fired = value;
        }

        void IModuleController.SetPowered(bool value)
        {
            // readyToShotEffect is optional; when it is assigned, it must carry an IBoolSetter
            // component, which receives the powered flag.
            if (readyToShotEffect != null)
                readyToShotEffect.GetComponent<IBoolSetter>().SetFlag(value);
        }

        GameObject IModuleController.GetIconObject()
        {
            return particleShotEffect;
        }

        GameObject IModuleController.GetModelObject()
        {
            return particleShotEffectEnemy;
        }

        Material IModuleController.GetMaterial()
        {
            return fadeToMaterial;
        }

        /// <summary>
        /// Returns the owner value stored by SetOwner.
        /// </summary>
        int IModuleController.GetLevel()
        {
            return _owner;
        }
        void ComponentBase.AlignmentRectifierEnded()
        {
            _alignmentRectifierActive = false;
        }
        void ComponentBase.AlignmentRectifierStarted()
        {
            _alignmentRectifierActive = true;
        }
        /// <summary>
        /// True only between an AlignmentRectifierStarted call and the next AlignmentRectifierEnded
        /// call; false before any start.
        /// </summary>
        bool IModuleController.IsEnabled()
        {
            return _alignmentRectifierActive;
        }

        void OnEnable()
        {
            // The first enable after creation raises nothing because the flag starts false; only
            // re-enabling a disabled module raises the enabled event.
            if (_previousDisabled)
            {
                _onModuleEnabled(type, this);
                _previousDisabled = false;
            }
        }

        void OnDisable()
        {
            // Raises the destroyed event once per disable and passes this module, so listeners can
            // tell which instance went away.
            if (_previousDisabled == false)
            {
                _onModuleDestroyed(type, this);
                _previousDisabled = true;
            }
        }

        public void SetOwner(int owner)
        {
            _owner = owner;
        }
        public void SetWeaponSubCategory(WeaponSubCategory weaponSubCategory)
        {
            _weaponSubCategory = weaponSubCategory;
        }
    }
}
