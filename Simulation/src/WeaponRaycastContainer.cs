/*
 * Maps a tank number to its weapon's aiming data: registering a number twice throws, unregistering
 * an unknown number does nothing, and looking up an unknown number throws KeyNotFoundException.
 */
using System.Collections.Generic;

public class WeaponRaycastContainer
{
    private Dictionary<int, WeaponRaycast> _weaponRaycasts = new Dictionary<int, WeaponRaycast>();

    public void RegisterWeaponRaycast(int tankNumber, WeaponRaycast weaponRaycast)
    {
        _weaponRaycasts.Add(tankNumber, weaponRaycast);
    }

    public void UnregisterWeaponRaycast(int tankNumber)
    {
        _weaponRaycasts.Remove(tankNumber);
    }

    public WeaponRaycast GetWeaponRaycast(int tankNumber)
    {
        return _weaponRaycasts[tankNumber];
    }
}
