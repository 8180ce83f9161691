/// <summary>
/// Read-only holder for a per-second refill bonus, set once by the constructor and exposed through
/// refillBonusPerSecond.
/// </summary>
public class BoosterStatsData
{
    private float _refillBonusPerSecond;

    public float refillBonusPerSecond => _refillBonusPerSecond;

    public BoosterStatsData(float refillBonusPerSecond)
    {
        SetRefillPercentPerSecond(refillBonusPerSecond);
    }

    private void SetRefillPercentPerSecond(float v)
    {
        _refillBonusPerSecond = v;
    }
}
