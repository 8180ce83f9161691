using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// Immutable weapon data. Everything is set once in the constructor through private setters.
/// </summary>
internal sealed class WeaponStats
{
    private double mDamage;
    private uint mDurability;
    private float mAccuracy;
    private int mFireRate;
    private int mClipSize;
    private uint mCost;
    private WeaponCategory mCategory;
    private uint mLevel;
    private bool mIsAutomatic;
    private bool mIsSilenced;
    private uint mValue;
    private float mRecoil;
    private float mSpread;
    private float mReloadTime;
    private bool mIsUnlocked;
    private bool mIsLimited;
    private string mDisplayName;
    private ReadOnlyDictionary<string, object> mProperties;
    private bool mIsDefault;
    private WeaponSubCategory mSubCategory;
    private WeaponSize mSize;

    public WeaponStats(double damage, uint durability, float accuracy, int fireRate, int clipSize,
        WeaponCategory category, uint level, bool isAutomatic, bool isSilenced, uint value,
        float recoil, float spread, float reloadTime, bool isUnlocked, bool isLimited, uint cost,
        Dictionary<string, object> properties, string displayName, bool isDefault, WeaponSize size)
    {
        SetDamage(damage);
        SetDurability(durability);
        SetAccuracy(accuracy);
        SetFireRate(fireRate);
        SetClipSize(clipSize);
        SetCategory(category);
        SetLevel(level);
        SetIsAutomatic(isAutomatic);
        SetIsSilenced(isSilenced);
        SetValue(value);
        SetRecoil(recoil);
        SetSpread(spread);
        SetReloadTime(reloadTime);
        SetIsUnlocked(isUnlocked);
        SetIsLimited(isLimited);
        SetCost(cost);
        // A null properties map leaves GetProperties returning null, not an empty map.
        if (properties != null)
        {
            // The caller's dictionary is wrapped for read-only access.
            SetProperties(new ReadOnlyDictionary<string, object>(properties));
        }
        SetDisplayName(displayName);
        SetIsDefault(isDefault);
        SetSize(size);
        // The subcategory is derived, so it must be set after category and size.
        SetSubCategory(new WeaponSubCategory(GetCategory(), GetSize()));
    }

    public double GetDamage()
    {
        return mDamage;
    }

    private void SetDamage(double value)
    {
        mDamage = value;
    }

    public uint GetDurability()
    {
        return mDurability;
    }

    private void SetDurability(uint value)
    {
        mDurability = value;
    }

    public float GetAccuracy()
    {
        return mAccuracy;
    }

    private void SetAccuracy(float value)
    {
        mAccuracy = value;
    }

    public int GetFireRate()
    {
        return mFireRate;
    }

    private void SetFireRate(int value)
    {
        mFireRate = value;
    }

    public int GetClipSize()
    {
        return mClipSize;
    }

    private void SetClipSize(int value)
    {
        mClipSize = value;
    }

    public uint GetCost()
    {
        return mCost;
    }

    private void SetCost(uint value)
    {
        mCost = value;
    }

    public WeaponCategory GetCategory()
    {
        return mCategory;
    }

    private void SetCategory(WeaponCategory value)
    {
        mCategory = value;
    }

    public uint GetLevel()
    {
        return mLevel;
    }

    private void SetLevel(uint value)
    {
        mLevel = value;
    }

    public bool GetIsAutomatic()
    {
        return mIsAutomatic;
    }

    private void SetIsAutomatic(bool value)
    {
        mIsAutomatic = value;
    }

    public bool GetIsSilenced()
    {
        return mIsSilenced;
    }

    private void SetIsSilenced(bool value)
    {
        mIsSilenced = value;
    }

    public uint GetValue()
    {
        return mValue;
    }

    private void SetValue(uint value)
    {
        mValue = value;
    }

    public float GetRecoil()
    {
        return mRecoil;
    }

    private void SetRecoil(float value)
    {
        mRecoil = value;
    }

    public float GetSpread()
    {
        return mSpread;
    }

    private void SetSpread(float value)
    {
        mSpread = value;
    }

    public float GetReloadTime()
    {
        return mReloadTime;
    }

    private void SetReloadTime(float value)
    {
        mReloadTime = value;
    }

    public bool GetIsUnlocked()
    {
        return mIsUnlocked;
    }

    private void SetIsUnlocked(bool value)
    {
        mIsUnlocked = value;
    }

    public bool GetIsLimited()
    {
        return mIsLimited;
    }

    private void SetIsLimited(bool value)
    {
        mIsLimited = value;
    }

    public string GetDisplayName()
    {
        return mDisplayName;
    }

    private void SetDisplayName(string value)
    {
        mDisplayName = value;
    }

    public ReadOnlyDictionary<string, object> GetProperties()
    {
        return mProperties;
    }

    private void SetProperties(ReadOnlyDictionary<string, object> value)
    {
        mProperties = value;
    }

    public bool GetIsDefault()
    {
        return mIsDefault;
    }

    private void SetIsDefault(bool value)
    {
        mIsDefault = value;
    }

    public WeaponSubCategory GetSubCategory()
    {
        return mSubCategory;
    }

    private void SetSubCategory(WeaponSubCategory value)
    {
        mSubCategory = value;
    }

    public WeaponSize GetSize()
    {
        return mSize;
    }

    private void SetSize(WeaponSize value)
    {
        mSize = value;
    }
}
