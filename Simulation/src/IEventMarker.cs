/// <summary>
/// Handler of the platoon's lobby changed: the platoon.
/// </summary>
internal interface IEventMarker : IEventHandler<Party>, IEventHandler2
{
}
