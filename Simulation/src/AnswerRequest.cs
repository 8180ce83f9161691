using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches the platoon the player is in (social operation 18): its id, leader, lobby and members,
/// as accepting an invite answers them. An empty id means no platoon.
/// </summary>
internal sealed class AnswerRequest : CancelableServiceRequest<Party>, IAnswerRequest
{
    public AnswerRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166232), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 18;
    }

    /// <summary>
    /// Drops the platoon kept from before, so only the server's answer is seen.
    /// </summary>
    public void Initialize()
    {
        ChatSessionState.CurrentParty = new Party();
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Party> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = new Dictionary<byte, object>() };
    }

    protected override Party ParseResponse(OperationResponse response)
    {
        string id = (string)response.Parameters[16];
        if (string.IsNullOrEmpty(id))
        {
            ChatSessionState.CurrentParty = new Party();
            return (Party)ChatSessionState.CurrentParty.Clone();
        }
        string[] names = (string[])response.Parameters[7];
        QueueSlot.QueueStatus[] statuses = (QueueSlot.QueueStatus[])response.Parameters[18];
        ChatSessionState.CurrentParty = new Party(id, (string)response.Parameters[17], (string)response.Parameters[14]);
        for (int i = 0; i < names.Length; i++)
        {
            ChatSessionState.CurrentParty.AddMember(new QueueSlot(names[i], statuses[i]));
        }
        return (Party)ChatSessionState.CurrentParty.Clone();
    }
}
