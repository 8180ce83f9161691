/// <summary>
/// Handler of a member leaving the platoon: the platoon.
/// </summary>
internal interface IPhotonEventHandler : IEventHandler<Party>, IEventHandler2
{
}
