/*
 * Remote command request for operation code 10 that requires an acknowledgement. It builds a
 * Photon OperationRequest with that code and an empty parameter dictionary. The answer set through
 * SetAnswer is stored in the base class's serviceAnswer field.
 */
using System.Linq;
using UnityEngine;
using Svelto.ServiceLayer;
using ExitGames.Client.Photon;
using Svelto.Tasks;
using PlayerEvriVex;
using SocialServiceLayer;

internal sealed class ServerOperationRequest : RemoteRequestCommand, IRequestMarker, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
    public ServerOperationRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700157015), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool RequiresAck()
    {
        // Returning true makes this request ask for an acknowledgement.
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 10;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        // The code comes from GetOperationCode, so the request always carries the value that
        // method returns. The parameter dictionary is created empty each time.
        return new ExitGames.Client.Photon.OperationRequest { OperationCode = GetOperationCode(), Parameters = new System.Collections.Generic.Dictionary<byte, object>() };
    }
}
