/// <summary>
/// The answer to accepting a platoon invite: the platoon joined and the invites still pending.
/// </summary>
internal sealed class ChannelInfo
{
    public readonly Party platoon;

    public readonly string[] pendingInvites;

    public ChannelInfo(Party party, string[] pendingInvites)
    {
        platoon = party;
        this.pendingInvites = pendingInvites;
    }
}
