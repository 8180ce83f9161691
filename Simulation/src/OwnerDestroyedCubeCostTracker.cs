using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// The award source for cubes whose owner is destroyed (CellKind
/// CubesWithCashCaseCallbackWhereOwnerDestroyed): the cost of the cubes each shooter destroys is
/// kept until a forced event (the robot destroyed) returns that shooter's total once; Clear drops
/// what is kept when the local player is reset.
/// </summary>
internal sealed class OwnerDestroyedCubeCostTracker
{
    private Dictionary<int, uint> pending = new Dictionary<int, uint>();

    [Inject] public CubeCatalog CubeCostTable { private get; set; }

    public void Clear()
    {
        pending.Clear();
    }

    public uint AccumulateCost(int shooterId, FasterList<Cube> cubes, bool force)
    {
        uint cost;
        pending.TryGetValue(shooterId, out cost);

        for (int i = 0; i < cubes.Count; i++)
        {
            cost += CubeCostTable.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
        }

        if (!force)
        {
            pending[shooterId] = cost;
            return 0u;
        }

        pending.Remove(shooterId);
        return cost;
    }
}
