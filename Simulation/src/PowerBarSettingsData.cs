/// <summary>
/// The power bar's settings the web services hand out (operation 51): the seconds the bar takes to
/// refill from empty to full.
/// </summary>
internal sealed class PowerBarSettingsData
{
    public readonly float refillTime;

    public PowerBarSettingsData(float refillTime)
    {
        this.refillTime = refillTime;
    }
}
