using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the fusion towers' upgrade data (operation 55). Parameter 1 maps each
/// tower count to its upgrade, parameters 2 and 3 hold the minutes between which the bonus grows.
/// </summary>
internal sealed class LoadFusionTowerUpgradeDataRequest : ServiceRequestBase2<FusionTowersData>, IAnswerOnComplete<FusionTowersData>, ILoadFusionTowerUpgradeDataRequest, IServiceRequest
{
    public LoadFusionTowerUpgradeDataRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<FusionTowersData> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 55;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override FusionTowersData ParseResponse(OperationResponse response)
    {
        FusionTowersData data = new FusionTowersData();
        data.upgradeData = new Dictionary<uint, FusionTowersUpgradeData>();
        foreach (KeyValuePair<string, Hashtable> entry in (Dictionary<string, Hashtable>)response.Parameters[1])
        {
            FusionTowersUpgradeData upgrade = new FusionTowersUpgradeData();
            upgrade.protonivityMultiplier = Convert.ToSingle(entry.Value[nameof(FusionTowersUpgradeData.protonivityMultiplier)]);
            upgrade.protonivityBonus = Convert.ToSingle(entry.Value[nameof(FusionTowersUpgradeData.protonivityBonus)]);
            data.upgradeData.Add(Convert.ToUInt32(entry.Key), upgrade);
        }
        data.updateBonusFromMinute = Convert.ToSingle(response.Parameters[2]);
        data.updateBonusToMinute = Convert.ToSingle(response.Parameters[3]);
        return data;
    }
}
