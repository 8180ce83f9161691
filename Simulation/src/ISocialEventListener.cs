/// <summary>
/// Handler of a platoon member's status changed: the platoon.
/// </summary>
internal interface ISocialEventListener : IEventHandler<Party>, IEventHandler2
{
}
