using System.Collections.Generic;
using Fabric.GameLogic;
using PlayerEvriVex;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for one channel by name, then rebuilds the shared party state from the reply.
/// </summary>
internal sealed class RoomInfoRequest : CancelableServiceRequest<ChannelInfo>, IServiceRequest<string>, IAnswerOnComplete<ChannelInfo>, IChatAnswer, IServiceRequest
{
    public RoomInfoRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700167042), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 11;
    }

    public void Inject(string name)
    {
        this.requestedName = name;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ChannelInfo> answer)
    {
        this.serviceAnswer = answer;
        return this;
    }

    protected override ChannelInfo ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        string ids = (string)response.Parameters[16];
        string name = (string)response.Parameters[17];
        string[] array = (string[])response.Parameters[7];
        QueueSlot.QueueStatus[] array2 = (QueueSlot.QueueStatus[])response.Parameters[18];
        string members = (string)response.Parameters[14];
        ChatSessionState.CurrentParty = new Party(ids, name, members);
        // array2 must be at least as long as array, or the loop throws IndexOutOfRangeException.
        for (int i = 0; i < array.Length; i++)
        {
            ChatSessionState.CurrentParty.AddMember(new QueueSlot(array[i], array2[i]));
        }
        // The channel's own name is removed from the shared list before it is returned as an
        // array.
        ChatSessionState.pendingInvites.Remove(name);
        // A clone is returned so that later rebuilds of the shared party do not change what
        // callers hold.
        return new ChannelInfo((Party)ChatSessionState.CurrentParty.Clone(), ChatSessionState.pendingInvites.ToArray());
    }

    protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = new Dictionary<byte, object>
            {
                {
                    17,
                    this.requestedName
                }
            }
        };
    }

    private string requestedName;
}
