/*
 * Sends a Photon operation request with code 20 and no parameters. Pending chat invites are
 * cleared before the base class handles the response.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class RoomOperationRequest : ServiceActionBase, IRoomOperationRequest, IAnswerOnComplete, IServiceRequest
{
    public RoomOperationRequest()
        : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166732), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 20;
    }

    /// <summary>
    /// Returns the request itself so that setting the answer can be chained.
    /// </summary>
    public IServiceRequest SetAnswer(IServiceAnswer answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }

    protected override void HandleResponse(OperationResponse response)
    {
        // Cleared first, so anything the base handling triggers already sees no pending invites.
        ChatSessionState.pendingInvites = null;
        base.HandleResponse(response);
    }
}
