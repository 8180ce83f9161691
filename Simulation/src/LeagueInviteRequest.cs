using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

/// <summary>
/// Sends a party invite and returns a copy of the shared party with the invitee added.
/// </summary>
internal sealed class LeagueInviteRequest : CancelableServiceRequest<Party>, IAnswerOnComplete<Party>, IServiceRequest<SettingEntry>, ILeagueInviteRequest, IServiceRequest
{
    private SettingEntry entry;

    public LeagueInviteRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700166574), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 10;
    }

    public void Inject(SettingEntry dependency)
    {
        entry = dependency;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<Party> answer)
    {
        serviceAnswer = answer;
        return this;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[(byte) 1] = entry.label;
        request.Parameters[(byte) 14] = entry.description;
        request.Parameters[(byte) 15] = entry.isDefault;
        return request;
    }

    protected override Party ParseResponse(OperationResponse response)
    {
        // Parameter 16 carries the party id and parameter 1 the invitee.
        string partyId = (string) response.Parameters[(byte) 16];
        string invitee = (string) response.Parameters[(byte) 1];
        // The shared party is created only once, with the inviter marked ready; later invites add
        // to it.
        if (ChatSessionState.CurrentParty == null || !ChatSessionState.CurrentParty.IsInitialized())
        {
            ChatSessionState.CurrentParty = new Party(partyId, entry.key, entry.description);
            ChatSessionState.CurrentParty.AddMember(new QueueSlot(entry.key, QueueSlot.QueueStatus.Ready));
        }

        ChatSessionState.CurrentParty.AddMember(new QueueSlot(invitee, QueueSlot.QueueStatus.Invited));
        // A clone is returned so callers cannot change the shared state.
        return (Party) ChatSessionState.CurrentParty.Clone();
    }
}
