/*
 * Returns the first listed entry whose base damage is at least level; past every entry it logs an
 * error and returns the last one.
 */
using System;
using System.Collections.Generic;

sealed class TierLookup
{
    public static DamageCalculator FindTierByValue(List<DamageCalculator> cubes, uint level)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            if (level <= cubes[i].GetBaseDamage())
            {
                return cubes[i];
            }
        }
        Utility.Console.LogError("no culls found for level " + level);
        // An empty list throws here.
        return cubes[cubes.Count - 1];
    }
}
