using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches the platoon invites the player has (social operation 19): the platoons' names, kept as
/// the session's pending invites.
/// </summary>
internal sealed class FriendListRequest : CancelableServiceRequest<string[]>, IRequestMarker3
{
    public FriendListRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700167042), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 19;
    }

    /// <summary>
    /// Drops the invites kept from before, so only the server's answer is seen.
    /// </summary>
    public void Initialize()
    {
        ChatSessionState.pendingInvites = new List<string>();
    }

    public IServiceRequest SetAnswer(IServiceAnswer<string[]> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override string[] ParseResponse(OperationResponse response)
    {
        ChatSessionState.pendingInvites = new List<string>((string[])response.Parameters[7]);
        return ChatSessionState.pendingInvites.ToArray();
    }
}
