using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services how the last game changed the player's league (operation 59). The answer
/// holds, under parameters 1 to 7, the league before, the experience, the league now, the score,
/// whether the season is active, whether rewards wait to be collected, and the ratio.
/// </summary>
internal sealed class LoadLastGameLeagueChangeRequest : ServiceRequestBase2<PlayerStats>, IAnswerOnComplete<PlayerStats>, LeagueRewardsRequest, IServiceRequest
{
    public LoadLastGameLeagueChangeRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<PlayerStats> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 59;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override PlayerStats ParseResponse(OperationResponse response)
    {
        Dictionary<byte, object> p = response.Parameters;
        return new PlayerStats(Convert.ToUInt32(p[1]), Convert.ToUInt32(p[2]), Convert.ToUInt32(p[3]), Convert.ToUInt32(p[4]),
            Convert.ToBoolean(p[5]), Convert.ToBoolean(p[6]), Convert.ToDouble(p[7]));
    }
}
