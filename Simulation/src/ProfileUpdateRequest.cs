/*
 * Builds an acknowledged remote operation with code 11 that carries a tagged text and its
 * visibility flag. Inject copies both values before the base class builds the request.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ProfileUpdateRequest : RemoteRequestCommand, IServiceRequest<TaggedText>, IServiceRequestMarker, IAnswerOnComplete, IServiceRequest
{
    private string text;
    private bool isVisible;

    public ProfileUpdateRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700157015), 0)
    {
    }

    protected override bool RequiresAck()
    {
        return true;
    }

    protected override byte GetOperationCode()
    {
        return 11;
    }

    public void Inject(TaggedText taggedText)
    {
        this.text = taggedText.text;
        this.isVisible = taggedText.isVisible;
    }

    /// <summary>
    /// The request uses only the fields set by Inject, under parameter keys 2 and 7, so an earlier
    /// Inject is required.
    /// </summary>
    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters.Add((byte)2, text);
        parameters.Add((byte)7, isVisible);
        request.Parameters = parameters;
        return request;
    }

    public IServiceRequest SetAnswer(IServiceAnswer serviceAnswer)
    {
        // The answer is stored in the inherited field and this request is returned so calls can be
        // chained.
        this.serviceAnswer = serviceAnswer;
        return this;
    }
}
