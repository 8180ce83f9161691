using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Requests party info; the response body is ignored and the result comes from the cached party
/// state.
/// </summary>
internal sealed class ProfileRequest : CancelableServiceRequest<Party>, IAnswerOnComplete<Party>, IProfileRequest, IServiceRequest
{
    private string _partyId;

    public ProfileRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166232), 0)
    {
        // Records the party id when the request is built, so a party changed since then is not
        // reset.
        _partyId = ChatSessionState.CurrentParty.GetId();
    }

    protected override byte GetOperationCode()
    {
        return 13;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Party> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override Party ParseResponse(OperationResponse response)
    {
        // Resets the cached party only if it is still the party the request was made for.
        if (ChatSessionState.CurrentParty.IsInitialized() && ChatSessionState.CurrentParty.GetId() == _partyId)
        {
            ChatSessionState.CurrentParty = new Party();
        }
        return (Party)ChatSessionState.CurrentParty.Clone();
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }
}
