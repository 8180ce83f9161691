using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for the healing assist bonus and returns the reply as a RobotStatusAnswer.
/// </summary>
class HealingSpaceAssistRequest : ServiceRequestBase2<RobotStatusAnswer>, IAnswerOnComplete<RobotStatusAnswer>, IStatusRequest, IServiceRequest
{

    public HealingSpaceAssistRequest() 
		: base(OnlinePlay.OperationName, OnlinePlay.HealingSpaceAssistBonus, 0)
    {
    }
	
    protected override byte GetOperationCode() { return 68; }

    public IServiceRequest SetAnswer(IServiceAnswer<RobotStatusAnswer> serviceResponse)
    {
        serviceAnswer = serviceResponse;

        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// Reads keys 8, 50 and 7; a missing key throws KeyNotFoundException.
    /// </summary>
    protected override RobotStatusAnswer ParseResponse(OperationResponse operationResponse)
    {
        // Negative ints wrap when cast to uint, so -1 becomes 4294967295.
        var callsign = (uint)Convert.ToInt32(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)8]);
        var gsid = (uint)Convert.ToInt32(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)50]);
        var displayMessage = Convert.ToBoolean(((Dictionary<byte, object>)operationResponse.Parameters)[(byte)7]);

        return new RobotStatusAnswer(callsign, gsid, displayMessage);
    }
}
