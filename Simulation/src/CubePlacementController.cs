using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Places and removes the garage robot's cubes: each placed cube gets its object from the editor
/// cube factory and its cells in the world grid, and the entity listeners hear of it. A cube goes
/// into the cell next to the given one in the given direction, which must be on the grid and free.
/// Clearing and rebuilding the robot tell only the start listeners.
/// </summary>
internal sealed class CubePlacementController : ICubeWorldInteractions
{
    [Inject]
    internal IWorldGrid Grid { private get; set; }

    [Inject]
    internal IEditorCubeFactory CubeFactory { private get; set; }

    [Inject]
    internal ICubeCatalog CubeCatalog { private get; set; }

    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    public void AddEntityAddedListener(Action<Cube> listener)
    {
        _onEntityAdded += listener;
    }

    public void RemoveEntityAddedListener(Action<Cube> listener)
    {
        _onEntityAdded -= listener;
    }

    public void AddEntityRemovedListener(Action<Cube> listener)
    {
        _onEntityRemoved += listener;
    }

    public void RemoveEntityRemovedListener(Action<Cube> listener)
    {
        _onEntityRemoved -= listener;
    }

    public void AddStartListener(Action listener)
    {
        _onStart += listener;
    }

    public void RemoveStartListener(Action listener)
    {
        _onStart -= listener;
    }

    public bool CanPlaceCube(RaycastHit hit, CubeTypeID cubeType)
    {
        return CanPlaceCubeAt(Grid.RaycastToCube(hit, 1), cubeType);
    }

    public bool CanPlaceCubeAt(Int3 gridPosition, Int3 direction, Vector3 rotation, CubeTypeID cubeType)
    {
        return CanPlaceCubeAt(Neighbour(gridPosition, direction), cubeType);
    }

    public bool CanPlaceCubeAt(Vector3 position, CubeTypeID cubeType)
    {
        return CanPlaceCubeAt(VoxelMath.ToGridCell(position, TargetType.Player), cubeType);
    }

    public bool CanRemoveCube(Int3 gridPosition, IBlockFlags flags)
    {
        return !flags.IsBlocked() && Grid.IsChunkLoaded(gridPosition);
    }

    public GameObject PlaceCube(Int3 gridPosition, Int3 direction, Vector3 rotation, CubeTypeID cubeType, int paletteIndex, IBlockFlags flags)
    {
        Int3 cell = Neighbour(gridPosition, direction);
        if (flags.IsBlocked() || !CanPlaceCubeAt(cell, cubeType))
            return null;

        Cube cube;
        GameObject cubeObject = Build(cell, Quaternion.Euler(rotation), cubeType, (byte)paletteIndex, out cube);
        _onEntityAdded(cube);
        return cubeObject;
    }

    public GameObject PlaceCubeWithFlags(Int3 gridPosition, Int3 direction, Vector3 rotation, IBlockFlags flags)
    {
        return PlaceCube(gridPosition, direction, rotation, CubeHolder.selectedCubeID, CubeHolder.currentPaletteId, flags);
    }

    public void RemoveCube(Cube cube)
    {
        Destroy(cube);
        _onEntityRemoved(cube);
    }

    public void ClearCubes()
    {
        foreach (Cube cube in new List<Cube>(Grid.GetDirtyEntities()))
            Destroy(cube);

        _onStart();
    }

    /// <summary>
    /// Builds the robot again from the machine model last set.
    /// </summary>
    public void Rebuild()
    {
        ClearCubes();

        var cubes = _machineModel.GetCubes();
        for (int i = 0; i < cubes.GetCubeCount(); i++)
        {
            OrientationCodec cubeData = cubes[i];
            Cube cube;
            Build(new Int3(cubeData.Position.x, cubeData.Position.y, cubeData.Position.z), OrientationCodec.GetOrientation(cubeData.Kind),
                  (CubeTypeID)cubeData.SessionId, cubeData.Subkind, out cube);
        }
    }

    public void SetMachineModel(MachineModel machineModel)
    {
        _machineModel = machineModel;
    }

    /// <summary>
    /// The weapon category the robot's weapon order has selected.
    /// </summary>
    public void SetWeaponCategory(WeaponSubCategory category)
    {
        _weaponCategory = category;
    }

    bool CanPlaceCubeAt(Int3 cell, CubeTypeID cubeType)
    {
        return CubeCatalog.IsCubeValid(cubeType) && Grid.HasChunk(cell) && !Grid.IsChunkLoaded(cell);
    }

    GameObject Build(Int3 cell, Quaternion rotation, CubeTypeID cubeType, byte paletteIndex, out Cube cube)
    {
        Byte3 location = new Byte3((byte)cell.x, (byte)cell.y, (byte)cell.z);
        BuildingNode node = new BuildingNode();
        cube = new Cube(node, CubeCatalog.CubeTypeDataOf(cubeType).cubeData, location, OrientationCodec.FindOrientationIndex(rotation));
        cube.PaletteIndex = paletteIndex;
        node.SetElement(cube);

        GameObject cubeObject = CubeFactory.BuildCube(cubeType, VoxelMath.ToWorldPosition(location, TargetType.Player), rotation, TargetType.Player);
        Grid.AttachToChunk(location, cube, cubeObject);
        Grid.MarkDirty(cube);
        return cubeObject;
    }

    void Destroy(Cube cube)
    {
        GameObject cubeObject = Grid.GetChunkObject(cube.gridPosition);
        Grid.AttachToChunk(cube.gridPosition, null, null);
        Grid.RemoveCube(cube);
        if (cubeObject != null)
            UnityEngine.Object.Destroy(cubeObject);
    }

    static Int3 Neighbour(Int3 cell, Int3 direction)
    {
        return new Int3(cell.x + direction.x, cell.y + direction.y, cell.z + direction.z);
    }

    Action<Cube> _onEntityAdded = delegate { };
    Action<Cube> _onEntityRemoved = delegate { };
    Action _onStart = delegate { };
    MachineModel _machineModel;
    WeaponSubCategory _weaponCategory;
}
