using UnityEngine;

/// <summary>
/// Converts between grid cells and world space per target type using the per-type scale settings.
/// </summary>
internal static class VoxelMath
{
    public static void GetBoundsCells(Bounds bounds, TargetType type, out Int3 min, out Int3 max)
    {
        // Bounds are shrunk by 90% of the offset on every side so faces that just touch a
        // neighbouring cell do not count it.
        float inset = GameSettings.gridScales[type].cellOffset * 0.9f;
        min = ToGridCell(bounds.min + Vector3.one * inset, type);
        max = ToGridCell(bounds.max - Vector3.one * inset, type);
    }

    public static Int3 ToGridCell(Vector3 position, TargetType type)
    {
        Vector3 scaled = position * GameSettings.gridScales[type].cellsPerUnit;
        // Flooring sends negatives down, so -0.5 maps to cell -1, not 0.
        return new Int3(Mathf.FloorToInt(scaled.x), Mathf.FloorToInt(scaled.y), Mathf.FloorToInt(scaled.z));
    }

    public static Vector3 ToWorldPosition(Byte3 cell, TargetType type)
    {
        float cellSize = GameSettings.gridScales[type].cellSize;
        float offset = GameSettings.gridScales[type].cellOffset;
        // Example: with cell size 0.2 and offset 0.1, cell (2,0,0) becomes (0.5,0.1,0.1).
        return new Vector3(cell.x * cellSize + offset, cell.y * cellSize + offset, cell.z * cellSize + offset);
    }

    public static Vector3 ToWorldPosition(Int3 cell, TargetType type)
    {
        float cellSize = GameSettings.gridScales[type].cellSize;
        float offset = GameSettings.gridScales[type].cellOffset;
        return new Vector3(cell.x * cellSize + offset, cell.y * cellSize + offset, cell.z * cellSize + offset);
    }

    /// <summary>
    /// The min and max corners, in world scale, of the box that holds every cube's cell.
    /// </summary>
    public static Vector3[] GetBoundsFromMatchingTransformPrefab(System.Collections.Generic.IEnumerable<OrientationCodec> cubes, TargetType type)
    {
        Vector3 min = Vector3.one * float.MaxValue;
        Vector3 max = Vector3.one * float.MinValue;
        float offset = GameSettings.gridScales[type].cellOffset;
        foreach (OrientationCodec cube in cubes)
        {
            Vector3 centre = ToWorldPosition(cube.Position, type);
            min = Vector3.Min(min, centre - Vector3.one * offset);
            max = Vector3.Max(max, centre + Vector3.one * offset);
        }
        return new Vector3[] { min, max };
    }

    public static Vector3 GetAveragePosition(Byte3[] cells, TargetType type)
    {
        // Expects at least two cells, the min and max corners; the max is moved up one cell so the
        // result is the centre of the whole box.
        Vector3 first = ToWorldPosition(cells[0], type);
        Vector3 last = ToWorldPosition(cells[1] + new Byte3(1, 1, 1), type);
        return (last + first) * 0.5f;
    }

    public static float ToWorldScale(float value, TargetType type)
    {
        return value * GameSettings.gridScales[type].cellSize;
    }

    public static Vector3 ToGridScale(Vector3 value, TargetType type)
    {
        return value * GameSettings.gridScales[type].cellsPerUnit;
    }

    public static float ToGridScale(float value, TargetType type)
    {
        return value * GameSettings.gridScales[type].cellsPerUnit;
    }

    public static Vector3 ToWorldScale(Int3 cell, TargetType type)
    {
        float cellSize = GameSettings.gridScales[type].cellSize;
        return new Vector3(cell.x * cellSize, cell.y * cellSize, cell.z * cellSize);
    }

    public static Vector3 ToWorldScale(Byte3 cell, TargetType type)
    {
        float cellSize = GameSettings.gridScales[type].cellSize;
        return new Vector3(cell.x * cellSize, cell.y * cellSize, cell.z * cellSize);
    }

    public static Vector3 ToWorldScale(Vector3 value, TargetType type)
    {
        return value * GameSettings.gridScales[type].cellSize;
    }

    public static Vector3 GetWorldPosition(Byte3 cell, Rigidbody body, TargetType type)
    {
        return GetWorldPosition(body.transform, cell, type);
    }

    public static Vector3 GetWorldPosition(Transform transform, Byte3 cell, TargetType type)
    {
        // The cell is rotated into the body frame, but the half-cell offset is added unrotated in
        // world space.
        return transform.rotation * ToWorldScale(cell, type) + ToWorldScale(Vector3.one * 0.5f, type) + transform.position;
    }
}
