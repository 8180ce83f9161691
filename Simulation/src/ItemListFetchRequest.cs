using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches the player's friends and invites (social operation 4, each entry under 5 in the friend
/// entry's own encoding) and keeps them as the session's friend list.
/// </summary>
internal sealed class ItemListFetchRequest : CancelableServiceRequest<IList<PayloadEnvelope>>, GetFriendsRequest
{
    public ItemListFetchRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166764), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 4;
    }

    /// <summary>
    /// Drops the list kept from before, so only the server's answer is seen.
    /// </summary>
    public void Initialize()
    {
        ChatSessionState.FriendsList.Clear();
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IList<PayloadEnvelope>> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override IList<PayloadEnvelope> ParseResponse(OperationResponse response)
    {
        ChatSessionState.FriendsList = new List<PayloadEnvelope>();
        foreach (byte[] entry in (byte[][])response.Parameters[5])
        {
            ChatSessionState.FriendsList.Add((PayloadEnvelope)PayloadEnvelope.Deserialize(entry));
        }
        return ChatSessionState.FriendsList.AsReadOnly();
    }
}
