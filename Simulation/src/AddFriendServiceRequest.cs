using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Invites a player to be a friend (social operation 0); the invite joins the friend list as sent.
/// </summary>
internal sealed class AddFriendServiceRequest : CancelableServiceRequest<IList<PayloadEnvelope>>, AddFriendRequest
{
    string friendName;

    public AddFriendServiceRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166764), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 0;
    }

    public void Inject(string name)
    {
        friendName = name;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IList<PayloadEnvelope>> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object> { { 1, friendName } }
        };
    }

    protected override IList<PayloadEnvelope> ParseResponse(OperationResponse response)
    {
        string invited = (string)response.Parameters[1];
        if (!ChatSessionState.FriendsList.Exists(friend => friend.GetText() == invited))
        {
            ChatSessionState.FriendsList.Add(new PayloadEnvelope(invited, FriendInviteStatus.InviteSent));
        }
        return ChatSessionState.FriendsList.AsReadOnly();
    }
}
