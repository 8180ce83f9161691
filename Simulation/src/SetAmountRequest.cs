/*
 * Sends a single float to the server as an encrypted Photon operation with code 13. Inject stores
 * the amount and OP_REQUEST later packs it under parameter key 5, so Inject must run before the
 * request is built, or the default 0 is sent.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SetAmountRequest : RemoteRequestCommand, IServiceRequest<float>, IAmountRequest, IAnswerOnComplete, IServiceRequest
{
    private float value;

    public SetAmountRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700156976), 0)
    {

    }

    protected override bool RequiresAck()
    {
        return true;
    }

    protected override byte GetOperationCode()
    {
        return 13;
    }

    /// <summary>
    /// The stored value is read only when OP_REQUEST builds the request, so the last Inject before
    /// then wins.
    /// </summary>
    public void Inject(float value)
    {
        this.value = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        this.serviceAnswer = answer;

        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest()
        {
            OperationCode = GetOperationCode(),

            Parameters = new Dictionary<byte, object>()
            {
                {(byte) 5, value}
            }
        };
    }
}
