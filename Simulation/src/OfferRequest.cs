using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sets a platoon member's status (social operation 17) in the server's and the session's platoon.
/// </summary>
internal sealed class OfferRequest : CancelableServiceRequest<Party>, IOfferRequest
{
    OfferEntry entry;

    public OfferRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166232), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 17;
    }

    public void Inject(OfferEntry dependency)
    {
        entry = dependency;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Party> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object> { { 1, entry.Label }, { 3, (int)entry.Payload } }
        };
    }

    protected override Party ParseResponse(OperationResponse response)
    {
        if (ChatSessionState.CurrentParty.IsInitialized())
        {
            ChatSessionState.CurrentParty.UpdateMemberState(entry.Label, entry.Payload);
        }
        return (Party)ChatSessionState.CurrentParty.Clone();
    }
}
