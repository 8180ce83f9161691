using System;
using System.Collections;
using UnityEngine;

internal sealed partial class CubeLoader
{
    /// <summary>
    /// Cubes built per frame while a robot loads.
    /// </summary>
    private const int CubesPerFrame = 50;

    /// <summary>
    /// Builds the robot's cubes into the grid a batch per frame behind the loading screen, then
    /// reports the robot's bounds (centre, size) and the loaded garage slot, and calls onComplete.
    /// Cube types the catalog does not know are skipped. IsReady is true while it runs.
    /// </summary>
    private IEnumerator DoSetup(CubeCollection cubes, IWorldGrid grid, Action onComplete, uint garageSlot)
    {
        SetReady(true);
        ShowLoadingScreen();

        for (int i = 0; i < cubes.GetCubeCount(); i++)
        {
            OrientationCodec cubeData = cubes[i];
            CubeTypeID cubeType = (CubeTypeID)cubeData.SessionId;
            CubeTypeData cubeTypeData = CubeCatalog.CubeTypeDataOf(cubeType);

            if (cubeTypeData != null)
            {
                BuildingNode node = new BuildingNode();
                Cube cube = new Cube(node, cubeTypeData.cubeData, cubeData.Position, cubeData.Kind);
                cube.PaletteIndex = cubeData.Subkind;
                node.SetElement(cube);

                GameObject cubeObject = CubeFactory.BuildCube(cubeType, VoxelMath.ToWorldPosition(cubeData.Position, TargetType.Player),
                                                              OrientationCodec.GetOrientation(cubeData.Kind), TargetType.Player);
                grid.AttachToChunk(cubeData.Position, cube, cubeObject);
                grid.MarkDirty(cube);
            }

            if (i % CubesPerFrame == CubesPerFrame - 1)
                yield return null;
        }

        yield return grid.ComputeBounds(bounds => onMachineValidated(bounds.center, bounds.size));

        LoadingEnded();
        SetReady(false);
        onMachineFinallyPased(garageSlot);

        if (onComplete != null)
            onComplete();
    }
}
