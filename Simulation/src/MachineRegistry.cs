using Svelto.DataStructures;
using System;
using System.Collections.Generic;

/// <summary>
/// Static registry of robot assets, kept both as a list and by upper-cased name, shared across the
/// whole process.
/// </summary>
internal sealed class MachineRegistry
{
    public static string DefaultName = string.Empty;
    public static int InvalidId = -1;

    public static string DefaultKey;

    static List <AssetHandle> machines = new List <AssetHandle>();

    static Dictionary<string, AssetHandle> machinesByName = new Dictionary<string, AssetHandle>();
    
    static DateTime timerStart = System.DateTime.UtcNow;

    public static void Register(AssetHandle machine)
    {
        machines.Add(machine);
        // Names are upper-cased so lookups ignore case; a duplicate name throws, but only after
        // the list has already grown, which leaves the two collections out of step.
        machinesByName.Add(machine.GetKey().ToUpper(), machine);
    }

    public static void RegisterIfMissing(AssetHandle machine, string name)
    {
        // Keyed by the given name, not by the name the asset reports, so the two can differ.
        if (!machinesByName.ContainsKey(name.ToUpper()))
        {
            machines.Add(machine);
            machinesByName.Add(name.ToUpper(), machine);
        }
    }

    public static void Clear()
    {
        machines.Clear();
        machinesByName.Clear();
    }

    public static int GetCount()
    {
        // May exceed GetNameCount if a Register call has thrown on a duplicate name.
        return machines.Count;
    }

    public static int GetNameCount()
    {
        return machinesByName.Count;
    }

    /// <summary>
    /// Returns the live collection; changes made by callers alter the registry.
    /// </summary>
    public static Dictionary<string, AssetHandle> GetByName()
    {
        return machinesByName;
    }

    public static List<AssetHandle> GetAll()
    {
        return machines;
    }

    public static int GetCurrentMachineId()
    {
        string characterName = ServiceLocator.GetInstance().GetUserName();

        // Any failure, such as an unknown name, gives 0 here, while GetIdByName gives -1 for the
        // same case.
        try
        {
            return machinesByName[characterName.ToUpper()].piw;
        }
        catch { return 0; }
    }

    public static MachineModel CreateModel(string characterName)
    {
        try 
        {
            return new MachineModel(machinesByName[characterName.ToUpper()].robotData);
        }
        catch { throw new Exception(ResourceStrings.Lookup(-700061200)); }
    }

    public static MachineModel CreateModelOrNull(string characterName)
    {
        try
        {
            var mvaEncryptedData = machinesByName[characterName.ToUpper()].pjf;
            // A null data field is a normal "no model" result and not an error.
            if (mvaEncryptedData == null) return null;
            
            return new MachineModel(mvaEncryptedData);
        }
        catch { throw new Exception(ResourceStrings.Lookup(-700061248)); }
    }

    public static string GetDisplayName(string characterName)
    {
        try
        {
            return machinesByName[characterName.ToUpper()].displayName;
        }
        catch { return string.Empty; }
    }

    public static int GetIdByName(string characterName)
    {
        try
        {
            return machinesByName[characterName.ToUpper()].piw;
        }
        catch { return -1; }
    }

    public static HashSet<int> GetUniqueIds()
    {
        HashSet<int> allMachineIds = new HashSet<int>();
        foreach (var machine in machines)
        {
            if (!allMachineIds.Contains(machine.piw))
                allMachineIds.Add(machine.piw);
        }
        return allMachineIds;
    }

    public static uint GetMinimumOrder()
    {
        // With no machines this stays uint.MaxValue.
        uint minOrder = uint.MaxValue;
        foreach (AssetHandle data in machines)
        {
            if (data.piu < minOrder)
                minOrder = data.piu;
        }
        return minOrder;
    }

    public static uint GetCurrentOrder()
    {
        string characterName = ServiceLocator.GetInstance().GetUserName();
        try
        {
            return machinesByName[characterName.ToUpper()].piu;
        }
        catch { return 0; }
    }

    public static int GetCurrentLevel()
    {
        string characterName = ServiceLocator.GetInstance().GetUserName();
        try
        {
            return machinesByName[characterName.ToUpper()].level;
        }
        catch { return 0; }
    }

    public static int GetLevelByName(string characterName)
    {
        try
        {
            return machinesByName[characterName.ToUpper()].level;
        }
        catch { return 0; }
    }

    public static int GetMaxLevel()
    {
        return 255;
    }

    public static WeaponOrder GetCurrentWeaponOrder()
    {
        try
        {
            string characterName = ServiceLocator.GetInstance().GetUserName();

            return machinesByName[characterName.ToUpper()].weaponOrder;
        }
        catch { return null; }
    }

    public static uint GetOrderByName(string characterName)
    {
        try
        {
            return machinesByName[characterName.ToUpper()].piy;
        }
        catch { return 0; }
    }

    public static FasterList<MovementCategory> GetMovementCategories(string characterName)
    {
        try
        {
            return machinesByName[characterName.ToUpper()].movementCategories;
        }
        catch { return null; }
    }

    public static void ResetTimer()
    {
        RestartTimer();
    }

    private static void RestartTimer()
    {
        timerStart = System.DateTime.UtcNow;
    }

    public static float GetElapsedSeconds()
    {
        return (float)(System.DateTime.UtcNow - timerStart).TotalSeconds;
    }
}
