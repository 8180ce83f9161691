using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Declines the platoon invite of the named platoon (social operation 12); answers that name and
/// the invites still pending.
/// </summary>
internal sealed class RoomCacheRemoveRequest : CancelableServiceRequest<LabeledStrings>, IRoomCacheRequest
{
    string platoonName;

    public RoomCacheRemoveRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700167042), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 12;
    }

    public void Inject(string name)
    {
        platoonName = name;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<LabeledStrings> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object> { { 17, platoonName } }
        };
    }

    protected override LabeledStrings ParseResponse(OperationResponse response)
    {
        ChatSessionState.pendingInvites.Remove(platoonName);
        return new LabeledStrings(platoonName, ChatSessionState.pendingInvites.ToArray());
    }
}
