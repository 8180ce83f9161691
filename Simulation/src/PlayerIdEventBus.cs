using Svelto.Observer;

/// <summary>
/// Hands the player ids dispatched on the battle's player-id observable to its added actions.
/// </summary>
sealed class PlayerIdEventBus : IntraNamespacesObserver<int>
{
    public PlayerIdEventBus(IntObservable observable) : base(observable)
    {
    }
}
