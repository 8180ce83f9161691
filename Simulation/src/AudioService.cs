using System;
using System.Collections.Generic;

/// <summary>
/// The battle's weapon-selection hub: the weapon switch sets the selected weapon (the local
/// player's, or an AI machine's) and the crosshair, and the weapon engines, HUD and audio listen.
/// Callers add their listeners under several names; each name is one of the lists below.
/// </summary>
internal sealed class AudioService
{
    event Action<int, WeaponSubCategory> onWeaponSelected;
    event Action<int, WeaponSubCategory> onLocalWeaponSelected;
    event Action<int, WeaponSubCategory> onSubCategoryEnabled;
    event Action<int, WeaponSubCategory> onSubCategoryDisabled;
    event Action<CrosshairType> onCrosshairChanged;

    readonly Dictionary<int, WeaponSubCategory> _selectedByMachine = new Dictionary<int, WeaponSubCategory>();

    public void AddWeaponSelectedListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected += listener; }
    public void RemoveWeaponSelectedListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected -= listener; }
    public void Add(Action<int, WeaponSubCategory> listener) { onWeaponSelected += listener; }
    public void Remove(Action<int, WeaponSubCategory> listener) { onWeaponSelected -= listener; }
    public void AddWeaponSwitchListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected += listener; }
    public void RemoveWeaponSwitchListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected -= listener; }
    public void AddSubCategoryListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected += listener; }
    public void RemoveSubCategoryListener(Action<int, WeaponSubCategory> listener) { onWeaponSelected -= listener; }
    public void RegisterOnAddToGridOperation(Action<int, WeaponSubCategory> listener) { onWeaponSelected += listener; }
    public void UnregisterOnAddToGridOperation(Action<int, WeaponSubCategory> listener) { onWeaponSelected -= listener; }

    public void AddLocalWeaponSelectedListener(Action<int, WeaponSubCategory> listener) { onLocalWeaponSelected += listener; }
    public void RemoveLocalWeaponSelectedListener(Action<int, WeaponSubCategory> listener) { onLocalWeaponSelected -= listener; }
    public void __RegisterLocalPlayerWeaponListner(Action<int, WeaponSubCategory> listener) { onLocalWeaponSelected += listener; }
    public void __UnRegisterLocalPlayerWeaponListner(Action<int, WeaponSubCategory> listener) { onLocalWeaponSelected -= listener; }

    public void AddWeaponSubCategoryEnabledListener(Action<int, WeaponSubCategory> listener) { onSubCategoryEnabled += listener; }
    public void RemoveWeaponSubCategoryEnabledListener(Action<int, WeaponSubCategory> listener) { onSubCategoryEnabled -= listener; }
    public void AddWeaponSubCategoryDisabledListener(Action<int, WeaponSubCategory> listener) { onSubCategoryDisabled += listener; }
    public void RemoveWeaponSubCategoryDisabledListener(Action<int, WeaponSubCategory> listener) { onSubCategoryDisabled -= listener; }

    public void AddCrosshairTypeListener(Action<CrosshairType> listener) { onCrosshairChanged += listener; }
    public void RemoveCrosshairTypeListener(Action<CrosshairType> listener) { onCrosshairChanged -= listener; }

    /// <summary>
    /// The local player's selection.
    /// </summary>
    public void SetSelectedWeapon(int id, WeaponSubCategory subCategory)
    {
        Select(id, subCategory);
        if (onLocalWeaponSelected != null) onLocalWeaponSelected(id, subCategory);
    }

    public void SelectLocalWeapon(int id, WeaponSubCategory subCategory)
    {
        SetSelectedWeapon(id, subCategory);
    }

    public void SetAiWeapon(int machineId, WeaponSubCategory subCategory)
    {
        Select(machineId, subCategory);
    }

    public void SetCrosshair(CrosshairType crosshairType)
    {
        if (onCrosshairChanged != null) onCrosshairChanged(crosshairType);
    }

    void Select(int id, WeaponSubCategory subCategory)
    {
        WeaponSubCategory previous;
        bool hadPrevious = _selectedByMachine.TryGetValue(id, out previous);
        _selectedByMachine[id] = subCategory;
        if (hadPrevious && !previous.Equals(subCategory) && onSubCategoryDisabled != null) onSubCategoryDisabled(id, previous);
        if ((!hadPrevious || !previous.Equals(subCategory)) && onSubCategoryEnabled != null) onSubCategoryEnabled(id, subCategory);
        if (onWeaponSelected != null) onWeaponSelected(id, subCategory);
    }
}
