using System.Collections.Generic;

/// <summary>
/// Grid scale per kind of target: the world size of one cell, the offset from a cell's corner to
/// its centre, and cells per world unit. Every kind builds on the same cube grid.
/// </summary>
internal static class GameSettings
{
    private const float CellSize = 0.2f;

    public static readonly Dictionary<TargetType, GridScale> gridScales = new Dictionary<TargetType, GridScale>
    {
        { TargetType.Player, new GridScale(CellSize) },
        { TargetType.Environment, new GridScale(CellSize) },
        { TargetType.TeamBase, new GridScale(CellSize) },
        { TargetType.FusionShield, new GridScale(CellSize) },
        { TargetType.FusionTower, new GridScale(CellSize) }
    };
}
