using ExitGames.Client.Photon;

internal sealed class AuthenticationRequest2 : ServiceRequestBase2<StatusResult>, Svelto.ServiceLayer.IAnswerOnComplete<StatusResult>, ErrorDialogueRequest, Svelto.ServiceLayer.IServiceRequest
{
    /// <summary>
    /// Same first name and count as the garage slot request; only the second name differs.
    /// </summary>
    public AuthenticationRequest2() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700068491), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 20;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<StatusResult> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        // Sends no parameters; the operation code alone identifies the request.
        return new OperationRequest
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override StatusResult ParseResponse(OperationResponse response)
    {
        // Key 20 holds the success flag and key 19 the message; the casts throw if the server
        // sends other types.
        bool success = (bool)response.Parameters[20];
        string message = (string)response.Parameters[19];
        return new StatusResult(success, message);
    }
}
