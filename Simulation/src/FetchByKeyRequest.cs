using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Asks the server for a party by key and answers with a copy of the shared party state.
/// </summary>
internal sealed class FetchByKeyRequest : CancelableServiceRequest<Party>, IServiceRequest<string>, IAnswerOnComplete<Party>, IStringRequest
{
    string key;

    public FetchByKeyRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166347), 0) { }

    [SpecialName] protected override byte GetOperationCode() { return 16; }

    public void Inject(string value)
    {
        key = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Party> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override Party ParseResponse(OperationResponse response)
    {
        // The response body goes unused; the key is written into the shared state and a clone is
        // returned so later changes do not reach the caller.
        ChatSessionState.CurrentParty.SetCode(key);
        return (Party)ChatSessionState.CurrentParty.Clone();
    }

    protected override OperationRequest BuildOperationRequest()
    {
        var request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        // Inject must run before the request is built, or the key is sent as null.
        request.Parameters[14] = key;
        return request;
    }
}
