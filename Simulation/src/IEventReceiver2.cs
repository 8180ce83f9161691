/// <summary>
/// Handler of the platoon's leader changed: the platoon.
/// </summary>
internal interface IEventReceiver2 : IEventHandler<Party>, IEventHandler2
{
}
