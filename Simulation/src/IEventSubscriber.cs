/// <summary>
/// Handler of the platoon disbanded: the player's platoon, now none.
/// </summary>
internal interface IEventSubscriber : IEventHandler<Party>, IEventHandler2
{
}
