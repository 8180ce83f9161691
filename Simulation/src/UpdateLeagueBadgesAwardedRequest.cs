using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the web services the league badges awarded so far were seen (operation 61). The answer
/// says whether a new badge is awarded (parameter 1), its index (2) and whether its screen is shown
/// (3).
/// </summary>
internal sealed class UpdateLeagueBadgesAwardedRequest : ServiceRequestBase2<StateFlags>, IAnswerOnComplete<StateFlags>, RewardDataRequest, IServiceRequest
{
    public UpdateLeagueBadgesAwardedRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<StateFlags> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 61;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override StateFlags ParseResponse(OperationResponse response)
    {
        Dictionary<byte, object> p = response.Parameters;
        return new StateFlags(Convert.ToBoolean(p[1]), Convert.ToInt32(p[2]), Convert.ToBoolean(p[3]));
    }
}
