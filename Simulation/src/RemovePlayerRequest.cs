internal sealed class RemovePlayerRequest : CancelableServiceRequest<System.Collections.Generic.IList<PayloadEnvelope>>, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<PayloadEnvelope>>, BlockFriendRequest, Svelto.ServiceLayer.IServiceRequest
{
    private string text;
    /// <summary>
    /// Operation code 3 is sent with the text as parameter 1.
    /// </summary>
    public RemovePlayerRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166272), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 3;
    }

    public void Inject(string value)
    {
        text = value;
    }

    public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<System.Collections.Generic.IList<PayloadEnvelope>> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = GetOperationCode();
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>();
        parameters[(byte)1] = text;
        request.Parameters = parameters;
        return request;
    }

    protected override System.Collections.Generic.IList<PayloadEnvelope> ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The local chat list is updated only after the server answers, and the first entry whose
        // text matches is removed, so duplicate texts lose one entry per request.
        PayloadEnvelope payload = ChatSessionState.FriendsList.Find(new System.Predicate<PayloadEnvelope>(MatchesText));
        if (payload != null)
        {
            ChatSessionState.FriendsList.Remove(payload);
        }

        else
        {
            Utility.Console.LogError(ResourceStrings.Lookup(-700166169));
        }

        // Callers get a read-only view of the shared list, which still reflects later removals.
        return ChatSessionState.FriendsList.AsReadOnly();
    }

    private bool MatchesText(PayloadEnvelope payload)
    {
        return payload.GetText() == text;
    }
}
