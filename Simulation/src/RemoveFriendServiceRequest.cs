using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Removes a friend (social operation 3) from the server's and the session's friend list.
/// </summary>
internal sealed class RemoveFriendServiceRequest : CancelableServiceRequest<IList<PayloadEnvelope>>, RemoveFriendRequest
{
    string friendName;

    public RemoveFriendServiceRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166764), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 3;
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
        ChatSessionState.FriendsList.RemoveAll(friend => friend.GetText() == friendName);
        return ChatSessionState.FriendsList.AsReadOnly();
    }
}
