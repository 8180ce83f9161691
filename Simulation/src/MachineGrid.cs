/*
 * Keeps a machine's cubes in a sparse voxel grid limited to an adjustable active region. A cube
 * gets a primary entry at its own cell, plus a secondary entry pointing back to that cell at each
 * cell reached by its off-centre connection points, all in one dictionary keyed by packed
 * coordinates. Attaching and removing notify the added and removed listeners, while ReplaceOnChunk
 * and UnloadChunk change cells silently. The grid can also be exported as a MachineModel or
 * measured for extents, bounds and a centring offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class MachineGrid : IWorldGrid {
    /// <summary>
    /// Exclusive upper limits of the active region per axis; with the default 255 the largest
    /// coordinate IsInBounds accepts is 254.
    /// </summary>
    private byte sizeX;
    private byte sizeY;
    private byte sizeZ;
    /// <summary>
    /// Holds primary entries (built with true as the last argument) and secondary ones that keep
    /// the owning cube's origin cell, keyed by Byte3.GridKey.
    /// </summary>
    private Dictionary<uint, PlacementInfo> cells;
    /// <summary>
    /// Cubes stored and not yet removed; GetLoadedChunkCount counts these, so a cube spanning
    /// several cells counts once.
    /// </summary>
    private HashSet<Cube> placedCubes;
    private HashSet<Cube> markedCubes;
    /// <summary>
    /// Both delegates start as empty delegates, so they can be invoked without a null check even
    /// after every added listener is removed.
    /// </summary>
    private System.Action<Byte3, PlacementInfo> onCellAdded;

    private System.Action<Byte3, PlacementInfo> onCellRemoved;

    public MachineGrid() {
        sizeX = 255;
        sizeY = 255;
        sizeZ = 255;
        cells = new Dictionary<uint, PlacementInfo>();
        placedCubes = new HashSet<Cube>();
        markedCubes = new HashSet<Cube>();
        onCellAdded = delegate {
        };
        onCellRemoved = delegate {
        };
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void AddChunkLoadedListener(System.Action<Byte3, PlacementInfo> listener) {
        onCellAdded += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void RemoveChunkLoadedListener(System.Action<Byte3, PlacementInfo> listener) {
        onCellAdded -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void AddChunkUnloadedListener(System.Action<Byte3, PlacementInfo> listener) {
        onCellRemoved += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    [SpecialName]
    public void RemoveChunkUnloadedListener(System.Action<Byte3, PlacementInfo> listener) {
        onCellRemoved -= listener;
    }

    /// <summary>
    /// Cells already stored outside a new region stay in the dictionary, but GetCell and the
    /// queries built on it stop returning them.
    /// </summary>
    public void SetActiveRegion(byte x, byte y, byte z) {
        sizeX = x;
        sizeY = y;
        sizeZ = z;
    }

    public Byte3 GetCurrentChunk() {
        return new Byte3(sizeX, sizeY, sizeZ);
    }

    /// <summary>
    /// A null target means removal through RemoveCell. Otherwise the secondary cells are stored
    /// first, then the primary cell is stored and announced through the added listener.
    /// </summary>
    public void AttachToChunk(Byte3 cell, Cube cube, GameObject target) {
        if (target == null) {
            RemoveCell(cell);
        }
        else {
            PlacementInfo placement = CreatePlacement(ref cell, cube, target);
            AttachToChunk(cell, placement);
        }
    }

    /// <summary>
    /// Connection points with a squared offset of 0.1 or less are skipped. Every other offset is
    /// rotated by the cube's orientation and added to the origin cell; if the orientation leaves
    /// (1,0,0) unchanged, that point marks the cell one step up in x. Each such cell gets a
    /// secondary entry and is appended to the cube's occupiedPositions, which RemovePlacement walks
    /// later. The returned primary entry is not stored here.
    /// </summary>
    private PlacementInfo CreatePlacement(ref Byte3 cell, Cube cube, GameObject target) {
        PlacementInfo placement = new PlacementInfo(target, cube, cell, true);
        List<ConnectionPoint> points = cube.GetNode().GetConnectionList();
        for (int i = 0; i < points.Count; i++) {
            ConnectionPoint point = points[i];
            if (point.offset.sqrMagnitude > 0.1f) {
                Byte3 connected = cell + new Byte3(OrientationCodec.GetOrientation(cube.rotationIndex) * point.offset);
                StoreCell(connected, new PlacementInfo(target, cube, cell, false));
                placement.GetOwner().occupiedPositions.Add(connected);
            }
        }

        return placement;
    }

    /// <summary>
    /// The added listener fires even when StoreCell kept an existing entry, as happens when a
    /// secondary placement lands on an occupied cell.
    /// </summary>
    private void AttachToChunk(Byte3 cell, PlacementInfo placement) {
        cell = StoreCell(cell, placement);
        onCellAdded(cell, placement);
    }

    /// <summary>
    /// Only a primary placement overwrites an existing entry; a secondary one only fills an empty
    /// cell. The owner joins placedCubes in every case, and the set ignores duplicates.
    /// </summary>
    private Byte3 StoreCell(Byte3 cell, PlacementInfo placement) {
        uint key = Byte3.GridKey(cell.x, cell.y, cell.z);
        bool exists = cells.ContainsKey(key);
        if (!exists || exists && placement.IsActive()) {
            cells[key] = placement;
        }

        placedCubes.Add(placement.GetOwner());
        return cell;
    }

    public void ReplaceOnChunk(Byte3 cell, Cube cube, GameObject target) {
        PlacementInfo placement = CreatePlacement(ref cell, cube, target);
        StoreCell(cell, placement);
    }

    private void RemoveCell(Byte3 cell) {
        // A primary entry is reported to the removed listener directly; a secondary one is
        // reported as its owner's primary entry at the owner's position, and only if that entry is
        // still stored.
        uint key = Byte3.GridKey(cell.x, cell.y, cell.z);
        // Throws KeyNotFoundException if the cell is empty; UnloadChunk is the checked variant.
        PlacementInfo placement = cells[key];
        if (placement.IsActive()) {
            onCellRemoved(cell, placement);
        }
        else {
            PlacementInfo active;
            if (cells.TryGetValue(placement.GetPosition().GridKey(), out active) && active.IsActive()) {
                onCellRemoved(placement.GetPosition(), active);
            }
        }

        RemovePlacement(placement);
    }

    /// <summary>
    /// An empty cell is ignored, and no removed listener fires.
    /// </summary>
    public void UnloadChunk(Byte3 cell) {
        uint key = cell.GridKey();
        if (cells.ContainsKey(key)) {
            PlacementInfo placement = cells[key];
            RemovePlacement(placement);
        }
    }

    /// <summary>
    /// Clears each cell in the owner's occupiedPositions whose entry reports no active target, then
    /// the owner's own gridPosition key; removal goes by the owner's recorded cells, not by the
    /// cell the caller passed.
    /// </summary>
    private void RemovePlacement(PlacementInfo placement) {
        placedCubes.Remove(placement.GetOwner());
        for (int i = 0; i < placement.GetOwner().occupiedPositions.Count; i++) {
            PlacementInfo linked;
            uint key = placement.GetOwner().occupiedPositions[i].GridKey();
            if (cells.TryGetValue(key, out linked) && !linked.HasActiveTarget()) {
                cells.Remove(key);
            }
        }

        placement.GetOwner().occupiedPositions.Clear();
        cells.Remove(placement.GetOwner().gridPosition.GridKey());
    }

    public PlacementInfo GetChunkData(Byte3 cell) {
        return GetCell(cell.x, cell.y, cell.z);
    }

    public PlacementInfo GetChunkData(Int3 cell) {
        return GetCell(cell.x, cell.y, cell.z);
    }

    /// <summary>
    /// The bounds check runs before the byte casts, so -1 or 300 returns null instead of wrapping
    /// to 255 or 44 and hitting another cell.
    /// </summary>
    public PlacementInfo GetCell(int x, int y, int z) {
        if (!IsInBounds(x, y, z)) {
            return null;
        }

        uint key = Byte3.GridKey((byte)x, (byte)y, (byte)z);
        if (cells.ContainsKey(key)) {
            return cells[key];
        }

        return null;
    }

    /// <summary>
    /// Linear scan over all entries; primary and secondary entries of a cube share one target, so
    /// which comes back depends on dictionary enumeration order.
    /// </summary>
    public PlacementInfo FindCellByObject(GameObject target) {
        using (Dictionary<uint, PlacementInfo>.ValueCollection.Enumerator enumerator = cells.Values.GetEnumerator()) {
            PlacementInfo current;
            while (enumerator.MoveNext()) {
                current = enumerator.Current;
                if (current.GetTarget() != null && current.GetTarget() == target) {
                    return current;
                }
            }
        }

        return null;
    }

    public GameObject GetChunkObject(Byte3 cell) {
        return GetObjectAt(cell.x, cell.y, cell.z);
    }

    public GameObject GetChunkObject(Int3 cell) {
        return GetObjectAt(cell.x, cell.y, cell.z);
    }

    public GameObject GetObjectAt(int x, int y, int z) {
        PlacementInfo placement = GetCell(x, y, z);
        if (placement != null) {
            return placement.GetTarget();
        }

        return null;
    }

    public bool IsChunkLoaded(Byte3 cell) {
        return GetCell(cell.x, cell.y, cell.z) != null;
    }

    public bool IsChunkLoaded(Int3 cell) {
        return GetCell(cell.x, cell.y, cell.z) != null;
    }

    /// <summary>
    /// Unlike IsChunkLoaded, this only checks that the cell lies in the active region, not that
    /// anything is stored there.
    /// </summary>
    public bool HasChunk(Int3 cell) {
        return IsInBounds(cell.x, cell.y, cell.z);
    }

    public bool HasChunk(Byte3 cell) {
        return IsInBounds(cell.x, cell.y, cell.z);
    }

    public bool IsInBounds(int x, int y, int z) {
        if (x < 0) {
            return false;
        }

        if (y < 0) {
            return false;
        }

        if (z < 0) {
            return false;
        }

        if (x >= sizeX) {
            return false;
        }

        if (y >= sizeY) {
            return false;
        }

        if (z >= sizeZ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The hit point is moved along the surface normal by direction times the player grid's
    /// cellOffset before conversion; with a positive offset, a positive direction steps away from
    /// the hit surface and a negative one steps into it.
    /// </summary>
    public Int3 RaycastToCube(RaycastHit hit, int direction) {
        Vector3 point = hit.point + hit.normal * (direction * GameSettings.gridScales[TargetType.Player].cellOffset);
        Int3 cell = VoxelMath.ToGridCell(point, TargetType.Player);
        return cell;
    }

    /// <summary>
    /// With a target, stores a secondary placement, which never replaces an existing entry but
    /// still fires the added listener and adds the cube to placedCubes.
    /// </summary>
    public void DetachFromChunk(Byte3 cell, Cube cube, GameObject target) {
        if (target == null) {
            RemoveCell(cell);
        }
        else {
            AttachToChunk(cell, new PlacementInfo(target, cube, cell, false));
        }
    }

    /// <summary>
    /// Returns the live set, not a copy; GetDirtyEntities does the same with placedCubes.
    /// </summary>
    public HashSet<Cube> GetPendingEntities() {
        return markedCubes;
    }

    public void MarkDirty(Cube cube) {
        markedCubes.Add(cube);
    }

    public void RemoveCube(Cube cube) {
        markedCubes.Remove(cube);
    }

    public int GetLoadedChunkCount() {
        return placedCubes.Count;
    }

    public HashSet<Cube> GetDirtyEntities() {
        return placedCubes;
    }

    /// <summary>
    /// Empty when the cell holds no object; otherwise the cell's object comes first, followed by
    /// face-connected objects if includeConnected is set.
    /// </summary>
    public List<GameObject> GetChunkObjects(Byte3 cell, bool includeConnected, bool option) {
        List<GameObject> found = new List<GameObject>();
        GameObject target = GetChunkObject(cell);
        if (target != null) {
            found.Add(target);
            if (includeConnected) {
                CollectConnected(cell, ref found, option);
            }
        }

        return found;
    }

    /// <summary>
    /// Depth-first flood fill over face neighbours for each face index below
    /// CubeFaceExtensions2.GetSix(). The Contains check stops revisits, and a multi-cell cube
    /// sharing one target is added once.
    /// </summary>
    private void CollectConnected(Byte3 cell, ref List<GameObject> found, bool option) {
        int face = 0;
        while (face < CubeFaceExtensions2.GetSix()) {
            Byte3 neighbour = cell + (Byte3)BoundsCalculator.FaceToDirection((CubeFace)face);
            GameObject target = GetChunkObject(neighbour);
            if (target != null && !found.Contains(target)) {
                found.Add(target);
                CollectConnected(neighbour, ref found, option);
            }

            face++;
        }
    }

    /// <summary>
    /// Only primary entries are exported. The orientation index comes from the target's current
    /// transform rotation, not from the cube's rotationIndex.
    /// </summary>
    public MachineModel GetMachineModel() {
        MachineModel machineModel = new MachineModel();
        foreach (PlacementInfo current in cells.Values) {
            if (current.IsActive()) {
                Cube cube = current.GetOwner();
                GameObject target = current.GetTarget();
                OrientationCodec codec = new OrientationCodec();
                codec.SessionId = (uint)cube.GetPersistentCubeData().cubeType;
                codec.Position = current.GetPosition();
                codec.Kind = (byte)OrientationCodec.FindOrientationIndex(target.transform.rotation);
                codec.Subkind = cube.PaletteIndex;
                machineModel.GetCubes().AddCube(codec);
            }
        }

        return machineModel;
    }

    /// <summary>
    /// Returns the per-axis extent, max minus min over all stored entries' positions, rather than a
    /// location. For x positions 3 and 7 the x result is 4; one cell gives (0,0,0), as an empty
    /// grid does.
    /// </summary>
    public Byte3 GetSpawnChunk() {
        byte minX = byte.MaxValue;
        byte minY = byte.MaxValue;
        byte minZ = byte.MaxValue;
        byte maxX = 0;
        byte maxY = 0;
        byte maxZ = 0;
        if (!cells.Any()) {
            return new Byte3();
        }

        using (Dictionary<uint, PlacementInfo>.Enumerator enumerator = cells.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                KeyValuePair<uint, PlacementInfo> current = enumerator.Current;
                Byte3 position = current.Value.GetPosition();
                byte value = position.x;
                minX = Math.Min(minX, value);
                position = current.Value.GetPosition();
                value = position.y;
                minY = Math.Min(minY, value);
                position = current.Value.GetPosition();
                value = position.z;
                minZ = Math.Min(minZ, value);
                position = current.Value.GetPosition();
                value = position.x;
                maxX = Math.Max(maxX, value);
                position = current.Value.GetPosition();
                value = position.y;
                maxY = Math.Max(maxY, value);
                position = current.Value.GetPosition();
                value = position.z;
                maxZ = Math.Max(maxZ, value);
            }
        }

        Byte3 result = default(Byte3);
        result.x = (byte)(maxX - minX);
        result.y = (byte)(maxY - minY);
        result.z = (byte)(maxZ - minZ);
        return result;
    }

    /// <summary>
    /// Must be run to completion for onComplete to be called. It enumerates a copy of the
    /// dictionary, so changes between frames don't break the enumeration, and yields after every 30
    /// entries: with 65 entries it yields twice and reports in its third step.
    /// </summary>
    public IEnumerator ComputeBounds(System.Action<Bounds> onComplete) {
        bool hasBounds = false;
        Bounds bounds = default(Bounds);
        int batchCount = 0;
        Dictionary<uint, PlacementInfo> cellsCopy = new Dictionary<uint, PlacementInfo>(cells);
        using (Dictionary<uint, PlacementInfo>.Enumerator enumerator = cellsCopy.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                KeyValuePair<uint, PlacementInfo> keyValuePair = enumerator.Current;
                GameObject machineObject = keyValuePair.Value.GetTarget();
                Collider[] colliders = machineObject.GetComponentsInChildren<Collider>();
                for (int i = 0; i < colliders.Length; i++) {
                    Collider collider = colliders[i];
                    // The first collider seeds the box; encapsulating into the default would pull
                    // in the zero-size box at the world origin.
                    if (hasBounds) {
                        bounds.Encapsulate(collider.bounds);
                    }
                    else {
                        bounds.center = collider.bounds.center;
                        bounds.extents = collider.bounds.extents;
                        bounds.max = collider.bounds.max;
                        bounds.min = collider.bounds.min;
                        bounds.size = collider.bounds.size;
                        hasBounds = true;
                    }
                }

                batchCount++;
                if (batchCount >= 30) {
                    batchCount = 0;
                    yield return null;
                }
            }
        }

        // With no colliders the box keeps zero size and is centred on the world position of cell
        // (sizeX, sizeY/2, sizeZ).
        if (!hasBounds) {
            Byte3 centerCell = new Byte3(sizeX, (byte)(sizeY / 2), sizeZ);
            bounds.center = VoxelMath.ToWorldPosition(centerCell, TargetType.Player);
        }

        // Each axis under one unit grows by the vector ToWorldPosition returns for a one-cell step
        // on that axis, since Bounds.Expand adds that amount to the size.
        if (bounds.size.x < 1f) {
            bounds.Expand(VoxelMath.ToWorldPosition(new Byte3(1, 0, 0), TargetType.Player));
        }

        if (bounds.size.y < 1f) {
            bounds.Expand(VoxelMath.ToWorldPosition(new Byte3(0, 1, 0), TargetType.Player));
        }

        if (bounds.size.z < 1f) {
            bounds.Expand(VoxelMath.ToWorldPosition(new Byte3(0, 0, 1), TargetType.Player));
        }

        onComplete(bounds);
        yield break;
    }

    /// <summary>
    /// Computes a whole-cell horizontal offset moving the model's footprint toward the region
    /// centre, with y always 0. With sizeX 255 the centre is 127.5; a model spanning x 10 to 14 has
    /// centre 10 + 2 + 0.5 = 12.5, giving offset 115. The int cast truncates toward zero, dropping
    /// fractions.
    /// </summary>
    public UnityEngine.Vector3 GetWorldPosition(MachineModel model) {
        Byte3 min = new Byte3(255, 255, 255);
        Byte3 max = new Byte3(0, 0, 0);
        foreach (OrientationCodec current in model.GetCubes().GetCubes()) {
            if (current.Position.x < min.x) {
                min.x = current.Position.x;
            }

            if (current.Position.y < min.y) {
                min.y = current.Position.y;
            }

            if (current.Position.z < min.z) {
                min.z = current.Position.z;
            }

            if (current.Position.x > max.x) {
                max.x = current.Position.x;
            }

            if (current.Position.y > max.y) {
                max.y = current.Position.y;
            }

            if (current.Position.z > max.z) {
                max.z = current.Position.z;
            }
        }

        Byte3 size = max - min;
        float halfSizeX = size.x * 0.5f;
        float halfSizeZ = size.z * 0.5f;
        float gridCenterX = sizeX * 0.5f;
        float gridCenterZ = sizeZ * 0.5f;
        float modelCenterX = min.x + halfSizeX + 0.5f;
        float modelCenterZ = min.z + halfSizeZ + 0.5f;
        int offsetZ = 0;
        int offsetX = 0;
        if (modelCenterX != gridCenterX || modelCenterZ != gridCenterZ) {
            offsetZ = (int)(gridCenterZ - modelCenterZ);
            offsetX = (int)(gridCenterX - modelCenterX);
        }

        return new UnityEngine.Vector3(offsetX, 0f, offsetZ);
    }
}
