using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Per cube type figures from the server's cube stats: the CPU a cube costs, its value, its health;
/// and its weight, the mass on the CubeInstance of the type's
/// prefab. A type missing from the stats is not a valid cube type, and asking for its figures throws.
/// </summary>
internal sealed class CubeCatalog
{
    [Inject] internal ICubeCatalog CubeTypes { private get; set; }

    public bool IsValidCubeType(CubeTypeID cubeType)
    {
        return CachedGameData.cubeStats != null && CachedGameData.cubeStats.ContainsKey(cubeType);
    }

    public uint GetCostForCubeType(CubeTypeID cubeType)
    {
        return CachedGameData.cubeStats[cubeType].GetCost();
    }

    public uint GetCubeValue(CubeTypeID cubeType)
    {
        return CachedGameData.cubeStats[cubeType].GetValue();
    }

    public int GetHealth(CubeTypeID cubeType)
    {
        return (int)CachedGameData.cubeStats[cubeType].GetDurability();
    }

    public float GetWeight(CubeTypeID cubeType)
    {
        return CubeTypes.CubeTypeDataOf(cubeType).prefab.GetComponent<CubeInstance>().mass;
    }
}
