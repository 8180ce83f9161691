/// <summary>
/// World size of one grid cell, with the half-cell offset to its centre and its inverse.
/// </summary>
internal sealed class GridScale
{
    public readonly float cellSize;
    public readonly float cellOffset;
    public readonly float cellsPerUnit;

    public GridScale(float cellSize)
    {
        this.cellSize = cellSize;
        cellOffset = cellSize * 0.5f;
        cellsPerUnit = 1f / cellSize;
    }
}
