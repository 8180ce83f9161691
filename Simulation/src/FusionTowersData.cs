using System.Collections.Generic;

/// <summary>
/// The fusion towers' upgrades by tower count, and the minutes of a match between which the towers'
/// bonus grows.
/// </summary>
internal sealed class FusionTowersData
{
    public Dictionary<uint, FusionTowersUpgradeData> upgradeData;

    public float updateBonusFromMinute;

    public float updateBonusToMinute;
}
