/// <summary>
/// Handler of the platoon sent anew by the server: the platoon.
/// </summary>
internal interface PlatoonRefreshedEvent : IEventHandler<Party>, IEventHandler2
{
}
