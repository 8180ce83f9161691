/// <summary>
/// What an award or score entry counts: the cell's kind, sent as one byte in score snapshots.
/// </summary>
internal enum CellKind
{
    Unit,
    Completed,
    ClockCycles,
    Wings,
    HealingAssist,
    CubesWithOnDestroyCallback,
    CubesWithCashCaseCallbackWhereOwnerDestroyed,
    CubesWithOwnershipAndOnDestroyCallback,
    CubesFusionTowerProtoniumDestroy,
    CollectFromVictimProtonium
}
