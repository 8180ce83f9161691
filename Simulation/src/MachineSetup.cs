using Svelto.Ticker;

/// <summary>
/// Ticked with the battle; the teleport tells it (OnArrivedInAir) when the local machine arrived in open air,
/// and it counts the arrivals.
/// </summary>
internal sealed class MachineSetup : ITickable
{
    int _airArrivals;

    public void OnArrivedInAir()
    {
        _airArrivals++;
    }

    public void Tick(float deltaSec)
    {
    }
}
