/*
 * Sends a Photon operation with code 71 and no parameters to the server. The client reads nothing
 * from the response, so OnResponse only writes a log line.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class NoParamsRequest : ServiceRequestBase, IPhotonOperation3, IAnswerOnComplete, IServiceRequest
{
    public NoParamsRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700080719), 2)
    {
    }

    protected override byte GetOperationCode()
    {
        return 71;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        this.serviceAnswer = answer;

        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        // A non-null but empty Parameters dictionary is supplied, so the request carries no
        // payload fields.
        return new OperationRequest() {Parameters = new Dictionary<byte, object>() , OperationCode = GetOperationCode()};
    }

    protected override void HandleResponse(OperationResponse opResponse)
    {
        Utility.Console.Log(ResourceStrings.Lookup(-700080749));
    }
}
