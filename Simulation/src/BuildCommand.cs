using System;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Centres the robot in the build bay: every placed cube is shifted so that the middle of the
/// robot sits over the middle of the bay on X and Z. The height stays, and a shift the bay can't
/// hold is not made.
/// </summary>
internal sealed class BuildCommand : ICommand
{
    [Inject]
    internal IWorldGrid Grid { private get; set; }

    [Inject]
    internal NodeShiftController NodeShifter { private get; set; }

    public void Execute()
    {
        HashSet<Cube> cubes = Grid.GetDirtyEntities();
        if (cubes.Count == 0)
        {
            return;
        }
        int minX = int.MaxValue, minZ = int.MaxValue, maxX = int.MinValue, maxZ = int.MinValue;
        foreach (Cube cube in cubes)
        {
            Byte3 position = cube.gridPosition;
            minX = Math.Min(minX, position.x);
            maxX = Math.Max(maxX, position.x);
            minZ = Math.Min(minZ, position.z);
            maxZ = Math.Max(maxZ, position.z);
        }
        Byte3 baySize = Grid.GetCurrentChunk();
        Int3 offset = new Int3((baySize.x - 1 - minX - maxX) / 2, 0, (baySize.z - 1 - minZ - maxZ) / 2);
        if (offset != Int3.zero && NodeShifter.CanMoveNodes(cubes, offset))
        {
            NodeShifter.ReplaceNodes(cubes, offset);
        }
    }
}
