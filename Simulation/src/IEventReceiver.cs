/// <summary>
/// An event handler of int-coded events (the player's callsign registration and the like).
/// </summary>
internal interface IEventReceiver : IEventHandler<int>, IEventHandler2
{
}
