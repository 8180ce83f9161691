/// <summary>
/// The answer to accepting a platoon invite: the platoon joined and the invites still pending.
/// </summary>
internal sealed class ChannelInfo
{
    public readonly Party party;

    public readonly string[] pendingInvites;

    public ChannelInfo(Party party, string[] pendingInvites)
    {
        this.party = party;
        this.pendingInvites = pendingInvites;
    }
}
