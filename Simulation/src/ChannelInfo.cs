/// <summary>
/// The answer to accepting a platoon invite: the platoon joined and the invites still pending.
/// </summary>
internal sealed class ChannelInfo
{
    public readonly Party wcf;

    public readonly string[] wcg;

    public ChannelInfo(Party party, string[] pendingInvites)
    {
        wcf = party;
        wcg = pendingInvites;
    }
}
