/// <summary>
/// Plain holder of a tick, a cooldown and a delay.
/// </summary>
sealed class WeaponTimingData
{
    public uint Tick;
    public uint Cooldown;
    public float Delay;
}
