/*
 * One machine's weapons grouped by subcategory for group fire: how many of each are live, their
 * timing nodes, the fire timer and cooldown of each, and which subcategory is selected.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;

internal sealed class MachineWeaponGroup
{
    public readonly Dictionary<WeaponSubCategory, int> subcategoriesAmounts = new Dictionary<WeaponSubCategory, int>();
    public readonly Dictionary<WeaponSubCategory, FasterList<WeaponFireTimingNode>> subWeaponFireTimingNode = new Dictionary<WeaponSubCategory, FasterList<WeaponFireTimingNode>>();
    public readonly Dictionary<WeaponSubCategory, float> fireTimingData = new Dictionary<WeaponSubCategory, float>();
    public readonly Dictionary<WeaponSubCategory, float> fireCooldownData = new Dictionary<WeaponSubCategory, float>();

    readonly bool _ownedByMe;
    WeaponSubCategory _activeSubCategory;

    public MachineWeaponGroup(bool ownedByMe)
    {
        _ownedByMe = ownedByMe;
    }

    public bool IsOwnedByMe()
    {
        return _ownedByMe;
    }

    public WeaponSubCategory GetActiveSubCategory()
    {
        return _activeSubCategory;
    }

    public void AddSubcategory(WeaponSubCategory subCategory, int amount)
    {
        subcategoriesAmounts[subCategory] = amount;

        if (subWeaponFireTimingNode.ContainsKey(subCategory) == false)
        {
            subWeaponFireTimingNode.Add(subCategory, new FasterList<WeaponFireTimingNode>());
            fireTimingData.Add(subCategory, 0f);
            fireCooldownData.Add(subCategory, 0f);
        }
    }

    /// <summary>
    /// Selects the subcategory only when the group has weapons of it.
    /// </summary>
    public bool TryChangeActiveWeaponSubCategory(WeaponSubCategory subCategory)
    {
        if (subWeaponFireTimingNode.ContainsKey(subCategory) == false)
            return false;

        _activeSubCategory = subCategory;
        return true;
    }
}
