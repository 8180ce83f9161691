using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the web services how many garage slots the player may have (operation 60); the answer holds
/// the limit under parameter 1.
/// </summary>
internal sealed class LoadGarageSlotLimitRequest : ServiceRequestBase2<uint>, IAnswerOnComplete<uint>, GarageSlotLimitRequest, IServiceRequest
{
    public LoadGarageSlotLimitRequest() : base(ResourceStrings.Lookup(-700098106), string.Empty, 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 60;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { Parameters = new Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override uint ParseResponse(OperationResponse response)
    {
        return Convert.ToUInt32(response.Parameters[1]);
    }
}
