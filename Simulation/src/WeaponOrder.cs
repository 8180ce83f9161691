/*
 * Keeps a machine's weapon slots as an ordered list of category and size pairs, where a pair's
 * list position is its slot order. The constructor unpacks stored integers, each holding the
 * category times 100000 plus the size, and Serialise packs the list back the same way. Removing a
 * weapon leaves an empty NotAWeapon entry in its slot, so the positions of the other weapons do
 * not shift. Lookups and counts skip or match these empty entries.
 */
using Svelto.DataStructures;

public sealed class WeaponOrder
{
    public static int MAX_WEAPON_CATEGORY_PER_MACHINE = 5;
    /// <summary>
    /// Packing factor; a size must stay below it for category and size to separate again.
    /// </summary>
    public const int WEAPON_ORDER_MULTIPLIER = 100000;

    private FasterList<WeaponSubCategory> _subCategories =
        new FasterList<WeaponSubCategory>(MAX_WEAPON_CATEGORY_PER_MACHINE);
    /// <summary>
    /// Reused buffer that Serialise clears and refills on every call.
    /// </summary>
    private FasterList<int> _serialisedOrder = new FasterList<int>();

    public WeaponOrder(int[] orderValues)
    {
        const int MULTIPLIER = WeaponOrder.WEAPON_ORDER_MULTIPLIER;
        _subCategories = new FasterList<WeaponSubCategory>(MAX_WEAPON_CATEGORY_PER_MACHINE);
        for (int i = 0; i < orderValues.Length; i++)
        {
            int massWrittenValue = orderValues[i];
            // Example: 300002 / 100000 gives 3.00002, which truncates to category 3, and 300002 %
            // 100000 gives size 2.
            int category = (int)System.Math.Truncate(massWrittenValue / ((float)MULTIPLIER));
            int size = massWrittenValue % MULTIPLIER;
            // Round-trips the number through the enum member's name, so a number with no matching
            // member makes GetName return null and Enum.Parse throw.
            WeaponCategory categoryUnserialised = 
                (WeaponCategory)(int)System.Enum.Parse(typeof(WeaponCategory), System.Enum.GetName(typeof(WeaponCategory), category));
            WeaponSize sizeUnserialised = 
                (WeaponSize)(int)System.Enum.Parse(typeof(WeaponSize), System.Enum.GetName(typeof(WeaponSize), size));

            WeaponSubCategory subCategory = new WeaponSubCategory(categoryUnserialised, sizeUnserialised);
            _subCategories.Add(subCategory);
        }
    }

    /// <summary>
    /// List of weapon sub categories in order
    /// </summary>
    /// <returns>FasterList</returns>
    public FasterList<WeaponSubCategory> List()
    {
        return _subCategories;
    }

    public void Clear()
    {
        _subCategories.Clear();
    }

    public WeaponSubCategory GetFirstSubCategory()
    {
        for (int i = 0; i < _subCategories.Count; i++)
        {
            WeaponSubCategory currentSubCategory = _subCategories[i];
            // Skips the empty slots left by Remove or Add(null).
            if (currentSubCategory.weaponCategory != WeaponCategory.NotAWeapon)
            {
                return currentSubCategory;
            }
        }
        return null;
    }

    public WeaponSubCategory GetSubCategoryByIndex(int index)
    {
        // Only indices past the end are answered with null.
        if (index >= _subCategories.Count)
        {
            return null;
        }
        else
        {
            return _subCategories[index];
        }
    }

    public string GetWeaponOrderText(WeaponSubCategory searchSubCategory)
    {
        // One-based slot label, so index 2 shows "3"; an entry that is not in the list yields "0".
        return (GetIndexBySubCategory(searchSubCategory) + 1).ToString();
    }

    public int GetIndexBySubCategory(WeaponSubCategory searchSubCategory)
    {
        for (int i = 0; i < _subCategories.Count; i++)
        {
            WeaponSubCategory currentSubCategory = _subCategories[i];
            if (currentSubCategory.Equals(searchSubCategory))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Add(WeaponSubCategory subCategory)
    {
        // A null stands for an empty slot and is always appended, even when empty slots already
        // exist.
        if (subCategory == null)
        {
            _subCategories.Add(new WeaponSubCategory(WeaponCategory.NotAWeapon,
                                                 WeaponSize.NotAWeapon));
            return true;
        }
        // Duplicates are refused and reported with false.
        if (Contains(subCategory) == false)
        {
            _subCategories.Add(subCategory);
            return true;
        }
        return false;
    }

    public void Remove(WeaponSubCategory removeSubCategory)
    {
        int foundSubCategoryIndex = GetIndexBySubCategory(removeSubCategory);
        if(foundSubCategoryIndex > -1)
        {
            // Overwrites the entry instead of removing it, so later slots keep their numbers.
            _subCategories[foundSubCategoryIndex] =
                new WeaponSubCategory(WeaponCategory.NotAWeapon,WeaponSize.NotAWeapon);
        }
    }

    /// <summary>
    /// Counts empty slots too; WeaponCount below leaves them out.
    /// </summary>
    public int Count()
    {
        return _subCategories.Count;
    }

    public int WeaponCount()
    {
        int count = 0;
        for (int i = 0; i < _subCategories.Count; i++)
        {
            if (_subCategories[i].IsNotAWeapon() == false)
                count += 1;
        }
        return count;
    }

    public bool Contains(WeaponSubCategory searchSubCategory)
    {
        for (int i = 0; i < _subCategories.Count; i++)
        {
            WeaponSubCategory currentSubCategory = _subCategories[i];
            if (currentSubCategory.Equals(searchSubCategory))
            {
                return true;
            }
        }
        return false;
    }

    public FasterList<WeaponCategory> GetWeaponCategories()
    {
        FasterList<WeaponCategory> subCategoryList = new FasterList<WeaponCategory>();

        for (int i = 0; i < _subCategories.Count; i++)
        {
            WeaponSubCategory currentSubCategory = _subCategories[i];
            WeaponCategory currentCategory = currentSubCategory.weaponCategory;
            // Each category appears once, in the order of its first slot.
            if ((currentCategory != WeaponCategory.NotAWeapon) && subCategoryList.Contains(currentCategory) == false)
            {
                subCategoryList.Add(currentCategory);
            }
        }
        return subCategoryList;
    }

    public int[] Serialise()
    {
        _serialisedOrder.Clear();

        const int MULTIPLIER = WeaponOrder.WEAPON_ORDER_MULTIPLIER;
        for (int i = 0; i < _subCategories.Count; i++)
        {
            // Example: a category numbered 3 with a size numbered 2 packs to 3 * 100000 + 2 =
            // 300002.
            int weaponOrderConfig = (int)(_subCategories[i].weaponCategory) * MULTIPLIER + (int)(_subCategories[i].weaponSize);
            _serialisedOrder.Add(weaponOrderConfig);
        }
        return _serialisedOrder.ToArray();
    }
}
