/// <summary>
/// Where a closed shield goes back to, under the pool name of its side.
/// </summary>
internal interface IShieldEntityPool
{
    void Recycle(Simulation.ShieldEntity shield, string poolName);
}
