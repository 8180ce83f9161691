using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// The award source for cubes whose owner is destroyed (CellKind
/// CubesWithCashCaseCallbackWhereOwnerDestroyed): the cost of each machine's destroyed cubes is
/// kept until a forced event ends the machine, and then returned once.
/// </summary>
internal sealed class h
{
    private Dictionary<int, uint> pending = new Dictionary<int, uint>();

    [Inject] public CubeCatalog CubeCostTable { private get; set; }

    public void cnl()
    {
        pending.Clear();
    }

    public uint cnm(int machineId, FasterList<Cube> cubes, bool force)
    {
        uint cost;
        pending.TryGetValue(machineId, out cost);

        for (int i = 0; i < cubes.Count; i++)
        {
            cost += CubeCostTable.GetCostForCubeType(cubes[i].GetPersistentCubeData().cubeType);
        }

        if (!force)
        {
            pending[machineId] = cost;
            return 0u;
        }

        pending.Remove(machineId);
        return cost;
    }
}
