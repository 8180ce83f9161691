using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cube types the garage and the battle build with, derived from the server's cube list (the
/// stats the loading routine's cube data request caches) and rebuilt when that list is fetched
/// again. Each type's prefab is loaded by its id through the engine; its shared data comes from
/// the stats: weapons are hardware, modules special, the rest chassis. A type occupies its own
/// cell only, so it connects through its six faces, and every face selects, occludes and accepts
/// placement. The list names no heal rate, so a type heals at the full rate (a point of healing
/// mends a point of health). Listeners asked to wait for the catalog run once the list is there.
/// </summary>
internal sealed class CubeCatalog2 : ICubeCatalog
{
    private static readonly Vector3[] FaceDirections = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };

    private readonly Dictionary<CubeTypeID, CubeTypeData> _types = new Dictionary<CubeTypeID, CubeTypeData>();
    private readonly List<CubeTypeID> _keys = new List<CubeTypeID>();
    private Dictionary<CubeTypeID, WeaponStats> _builtFrom;
    private Action _onReady;

    public List<CubeTypeID> cubeKeys
    {
        get
        {
            Refresh();
            return _keys;
        }
    }

    public CubeTypeData CubeTypeDataOf(CubeTypeID cubeType)
    {
        Refresh();
        CubeTypeData data;
        _types.TryGetValue(cubeType, out data);
        return data;
    }

    public CubeTypeID GetCubeType(GameObject cube)
    {
        Refresh();
        string name = cube.name;
        int clone = name.IndexOf("(Clone)", StringComparison.Ordinal);
        if (clone >= 0)
        {
            name = name.Substring(0, clone);
        }
        foreach (KeyValuePair<CubeTypeID, CubeTypeData> pair in _types)
        {
            if (pair.Value.prefab.name == name)
            {
                return pair.Key;
            }
        }
        return default(CubeTypeID);
    }

    public bool IsCubeValid(CubeTypeID cubeType)
    {
        Refresh();
        return _types.ContainsKey(cubeType);
    }

    public bool IsCubeAlwaysUnlocked(CubeTypeID cubeType)
    {
        Refresh();
        return _builtFrom != null && _builtFrom.ContainsKey(cubeType) && _builtFrom[cubeType].GetIsDefault();
    }

    /// <summary>
    /// The list names no cube that unlocks another, so a type stands for itself.
    /// </summary>
    public CubeTypeID GetUnlockingCube(CubeTypeID cubeType)
    {
        return cubeType;
    }

    public void RunWhenCubeCatalogReady(Action onReady)
    {
        _onReady += onReady;
        Refresh();
    }

    private void Refresh()
    {
        Dictionary<CubeTypeID, WeaponStats> stats = CachedGameData.cubeStats;
        if (stats != null && stats != _builtFrom)
        {
            _types.Clear();
            _keys.Clear();
            foreach (KeyValuePair<CubeTypeID, WeaponStats> pair in stats)
            {
                _types.Add(pair.Key, Build(pair.Key, pair.Value));
                _keys.Add(pair.Key);
            }
            _builtFrom = stats;
        }
        if (_builtFrom != null && _onReady != null)
        {
            Action onReady = _onReady;
            _onReady = null;
            onReady();
        }
    }

    private static CubeTypeData Build(CubeTypeID cubeType, WeaponStats stats)
    {
        WeaponSubCategory subCategory = stats.GetSubCategory();
        PersistentCubeData cubeData = new PersistentCubeData();
        cubeData.cubeType = cubeType;
        cubeData.weaponCategory = stats.GetCategory();
        cubeData.weaponSubCategory = subCategory;
        cubeData.category = stats.GetCategory() == WeaponCategory.NotAWeapon ? CubeCategory.Chassis : (subCategory.IsModule() ? CubeCategory.Special : CubeCategory.Hardware);
        cubeData.canRotate = true;
        cubeData.health = (int)stats.GetDurability();
        cubeData.healRate = 1f;
        cubeData.cpuRating = (int)stats.GetCost();
        cubeData.descriptionStrKey = stats.GetDisplayName();
        if (stats.GetProperties() != null)
        {
            cubeData.displayStats = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> property in stats.GetProperties())
            {
                cubeData.displayStats.Add(property.Key, property.Value);
            }
        }
        SetAll(cubeData.selectableFaces);
        SetAll(cubeData.occludingFaces);
        SetAll(cubeData.placementFaces);
        for (int i = 0; i < FaceDirections.Length; i++)
        {
            cubeData.connectionPoints.Add(new ConnectionPoint(Vector3.zero, FaceDirections[i]));
        }

        CubeTypeData data = new CubeTypeData();
        data.cubeData = cubeData;
        data.prefab = Resources.Load<GameObject>(cubeType.ToString());
        data.nameStrKey = stats.GetDisplayName();
        data.spriteName = cubeType.ToString();
        data.active = true;
        return data;
    }

    private static void SetAll(PersistentCubeData.Faces faces)
    {
        faces.back = true;
        faces.front = true;
        faces.up = true;
        faces.down = true;
        faces.left = true;
        faces.right = true;
    }
}
