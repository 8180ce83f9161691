using Svelto.Observer;

/// <summary>
/// Announces each enemy machine's hover view as the player view engine creates it; observers
/// watch it through GameEventObserver.
/// </summary>
internal sealed class IEventDispatcher : Observable<HoverController>
{
}
