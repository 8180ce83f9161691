/*
 * Service request that fetches a profile dictionary with operation code 24, using
 * ChatSessionState.cachedProfile as a cache. Execute answers at once from the cache when it is
 * set, and otherwise sends the request. ParseResponse reads parameter 30 from the response and
 * stores it in the cache, so later requests skip the network.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FetchProfileRequest : CancelableServiceRequest<Dictionary<string, object>>, IAnswerOnComplete<Dictionary<string, object>>, ILoadOptInSettingsRequest
{
    public FetchProfileRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166485), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 24;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<string, object>> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    public override void Execute()
    {
        // The cache is only written in ParseResponse; nothing in this class clears it, so after
        // one success every later Execute is answered locally.
        if (ChatSessionState.cachedProfile != null)
        {
            (serviceAnswer as IServiceAnswer<Dictionary<string, object>>).succeed(ChatSessionState.cachedProfile);
        }
        else
        {
            base.Execute();
        }
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }

    protected override Dictionary<string, object> ParseResponse(OperationResponse response)
    {
        // The response must carry key 30 holding a Dictionary<string, object>; otherwise the
        // lookup or the cast throws.
        Dictionary<string, object> profile = (Dictionary<string, object>)response.Parameters[30];
        ChatSessionState.cachedProfile = profile;
        return profile;
    }
}
