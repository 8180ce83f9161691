/// <summary>
/// Handler of the platoon sent anew by the server: the platoon.
/// </summary>
internal interface aoe : IEventHandler<Party>, IEventHandler2
{
}
