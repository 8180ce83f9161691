using Svelto.Ticker;

/// <summary>
/// Ticked every frame by the garage's composition root; no code of the game hands it work, so a
/// tick does nothing.
/// </summary>
internal sealed class LobbyUpdateTicker : ITickable
{
    public void Tick(float deltaSec)
    {
    }
}
