/// <summary>
/// Bound by the garage's composition root; no code of the game calls a member of it, so it holds
/// nothing.
/// </summary>
internal sealed class CubeStatsService
{
}
