using Svelto.Observer;

/// <summary>
/// Relays HoverController events through the dispatcher it is given.
/// </summary>
internal sealed class GameEventObserver : IntraNamespacesObserver<HoverController>
{
    public GameEventObserver(IEventDispatcher model) : base(model)
    {
    }
}
