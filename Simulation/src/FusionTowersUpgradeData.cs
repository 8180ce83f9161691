/// <summary>
/// What holding a number of fusion towers gives: a protonivity multiplier and the most bonus on top.
/// </summary>
internal sealed class FusionTowersUpgradeData
{
    public float protonivityMultiplier;

    public float protonivityBonus;
}
