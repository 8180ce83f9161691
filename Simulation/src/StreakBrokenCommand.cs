using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Ends a player's elimination streak: clears the player's slot on the indexed event source, whose
/// listeners drop the streak shown for them.
/// </summary>
internal sealed class StreakBrokenCommand : IInjectableCommand<int>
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
        (InventoryProvider as IIndexedEventSource).ClearSlot(_playerId);
    }

    private int _playerId;
}
