using UnityEngine;

/// <summary>
/// Holds one integer per current character in PlayerPrefs; Load and Save build the key from the
/// active character name.
/// </summary>
internal sealed class PlayerPrefsIntStore
{
    int _currentAdjustment;

    public void Load()
    {
        // When the key is missing, GetInt yields zero.
        _currentAdjustment = PlayerPrefs.GetInt(GetKey());
    }

    public int GetValue()
    {
        return _currentAdjustment;
    }

    public void SetValue(int offset)
    {
        _currentAdjustment = offset;
    }

    string GetKey()
    {
        var character = ServiceLocator.GetInstance().GetUserName();
        return ResourceStrings.Lookup(-700120269) + character;
    }

    public void Save()
    {
        PlayerPrefs.SetInt(GetKey(), _currentAdjustment);
    }
}
