/// <summary>
/// Handler of a player invited to the platoon: the platoon.
/// </summary>
internal interface ISocialHandler : IEventHandler<Party>, IEventHandler2
{
}
