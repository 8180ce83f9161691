using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Marks a player as the Pit's new leader: selects the player's slot on the indexed event source,
/// whose listeners move the leader's marker.
/// </summary>
internal sealed class SelectSlotCommand : IInjectableCommand<int>
{
    [Inject]
    internal IIntEventSource InventoryProvider { private get; set; }

    public ICommand Inject(int playerId)
    {
        _playerId = playerId;
        return this;
    }

    public void Execute()
    {
        (InventoryProvider as IIndexedEventSource).SelectSlot(_playerId);
    }

    private int _playerId;
}
