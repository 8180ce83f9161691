/// <summary>
/// Handler of a platoon invite cancelled: the platoon and the invites pending.
/// </summary>
internal interface ISocialEventHandler : DualDataListener<string, string[]>, IEventHandler2
{
}
