/*
 * The state the battle HUD's weapon and module bar shows: which modules can be used and their
 * cooldowns, which weapon is selected, fired or out of power, the weapon order and which weapon
 * kinds are destroyed. The engines tell it; the bar's view reads it.
 */
using System.Collections.Generic;

internal sealed class ModuleStateController
{
    readonly bool[] _moduleInteractable = { true, true, true };
    readonly float[] _moduleCooldown = new float[(int)ModuleType.Count];
    readonly HashSet<WeaponSubCategory> _destroyedWeapons = new HashSet<WeaponSubCategory>();

    WeaponSubCategory _selectedWeapon;
    WeaponSubCategory _lastFiredWeapon;
    float _lastFiredCooldown;
    WeaponSubCategory _weaponWithoutPower;
    ModuleType? _moduleWithoutPower;
    WeaponOrder _weaponOrder;

    public void SetModuleInteractable(ModuleType type, bool interactable)
    {
        _moduleInteractable[(int)type] = interactable;
    }

    public void SetCurrentModuleCoolDown(ModuleType type, float cooldown)
    {
        _moduleCooldown[(int)type] = cooldown;
    }

    public void ResetModuleCooldown(ModuleType type)
    {
        _moduleCooldown[(int)type] = 0f;
        _moduleInteractable[(int)type] = true;
    }

    public void ShowNotEnoughPower(ModuleType type)
    {
        _moduleWithoutPower = type;
    }

    public void NotifyNoPower(WeaponSubCategory subCategory)
    {
        _weaponWithoutPower = subCategory;
    }

    public void NotifyWeaponFired(WeaponSubCategory subCategory, float cooldown)
    {
        _lastFiredWeapon = subCategory;
        _lastFiredCooldown = cooldown;
        _weaponWithoutPower = null;
    }

    public void NotifyWeaponSelected(WeaponSubCategory subCategory)
    {
        _selectedWeapon = subCategory;
    }

    public void SetWeaponOrder(WeaponOrder weaponOrder)
    {
        _weaponOrder = weaponOrder;
    }

    public void NotifyWeaponDestroyed(WeaponSubCategory subCategory)
    {
        _destroyedWeapons.Add(subCategory);
    }

    public void NotifyWeaponEnabled(WeaponSubCategory subCategory)
    {
        _destroyedWeapons.Remove(subCategory);
    }
}
