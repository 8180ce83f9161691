using Svelto.Ticker;

/// <summary>
/// Ticked with the battle; the teleport tells it (OnArrivedInAir) when the local machine arrived in open air
/// with no ground below, and it counts the time the machine has hovered since.
/// </summary>
internal sealed class BladeController : ITickable
{
    bool _arrivedInAir;
    float _timeInAir;

    public void OnArrivedInAir()
    {
        _arrivedInAir = true;
        _timeInAir = 0f;
    }

    public void Tick(float deltaSec)
    {
        if (_arrivedInAir)
        {
            _timeInAir += deltaSec;
        }
    }
}
