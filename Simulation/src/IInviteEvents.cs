/// <summary>
/// Handler of a platoon invite received: the platoon and the invites pending.
/// </summary>
internal interface IInviteEvents : DualDataListener<string, string[]>, IEventHandler2
{
}
