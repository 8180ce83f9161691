/// <summary>
/// Built once per battle by the battle root (MainSimulation); no battle code reads a member of it.
/// </summary>
internal sealed class SimulationStatsCollector
{
}
