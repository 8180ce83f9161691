/*
 * Builds a Photon join request with operation code 1, sending the group name under parameter key
 * 1. Inject must set that name before the request is built. The response's boolean under key 2
 * updates the matching FriendsList entry, and the whole list is returned read-only.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RoomJoinRequest : CancelableServiceRequest<IList<PayloadEnvelope>>, IServiceRequest<string>, IAnswerOnComplete<IList<PayloadEnvelope>>, IRoomRequest2
{
    public RoomJoinRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700167141), DataFormat.STRING) { }

    protected override byte GetOperationCode()
    {
        return 1;
    }

    public void Inject(string groupName)
    {
        _groupName = groupName;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<IList<PayloadEnvelope>> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();

        request.OperationCode = GetOperationCode();
        Dictionary<byte, object> message = new Dictionary<byte, object>();
        message[(byte)1] = _groupName;

        request.Parameters = message;

        return request;
    }

    protected override IList<PayloadEnvelope> ParseResponse(OperationResponse response)
    {
        // The cast throws if key 2 is missing or is not a bool.
        bool result = (bool)((Dictionary<byte, object>)response.Parameters)[(byte)2];

        // Only the first entry whose text equals the group name is updated; with no match, the
        // list is returned unchanged.
        PayloadEnvelope group = ChatSessionState.FriendsList.Find(g => g.GetText() == _groupName);
        if (group != null)
        {
            group.SetActive(result);
            group.SetSender(FriendInviteStatus.Accepted);
        }

        // AsReadOnly wraps the list without copying it, so callers see later changes.
        return ChatSessionState.FriendsList.AsReadOnly();
    }

    string _groupName;
}
