using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services for the boosters' stats (operation 73). Parameter 1 maps each booster id
/// to its properties; a booster refills by its refill bonus per second.
/// </summary>
internal sealed class LoadBoosterStatsDataRequest : ServiceRequestBase2<Dictionary<uint, BoosterStatsData>>, IAnswerOnComplete<Dictionary<uint, BoosterStatsData>>, GetBoosterStatsDataRequest, IServiceRequest
{
    public LoadBoosterStatsDataRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<uint, BoosterStatsData>> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 73;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override Dictionary<uint, BoosterStatsData> ParseResponse(OperationResponse response)
    {
        Dictionary<uint, BoosterStatsData> boosters = new Dictionary<uint, BoosterStatsData>();
        foreach (KeyValuePair<string, Hashtable> entry in (Dictionary<string, Hashtable>)response.Parameters[1])
        {
            boosters.Add(Convert.ToUInt32(entry.Key), new BoosterStatsData(Convert.ToSingle(entry.Value[nameof(BoosterStatsData.refillBonusPerSecond)])));
        }
        return boosters;
    }
}
