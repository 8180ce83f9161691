namespace Simulation
{
    /// <summary>
    /// Observer of the local player leaving the battle, handed to the run-time data collector.
    /// </summary>
    public sealed class BattleLeftEventObserver
    {
    }
}
