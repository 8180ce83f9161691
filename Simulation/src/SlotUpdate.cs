/// <summary>
/// What a garage thumbnail upload sends after the slot index is known: the slot, its cube count
/// and the index the server handed back.
/// </summary>
internal sealed class SlotUpdate
{
    public SlotUpdate(UniqueSlotIdentifier slot, uint cubes, uint index)
    {
        roomMode = slot;
        isPrivate = cubes;
        playerCount = index;
    }

    public UniqueSlotIdentifier roomMode;

    public uint isPrivate;

    public uint playerCount;
}
