/// <summary>
/// A garage slot's new thumbnail for the server: the slot's unique id (roomMode), the robot's
/// cube count (isPrivate) and the garage slot the server returned for it (playerCount).
/// </summary>
internal sealed class SlotUpdate
{
    public SlotUpdate(UniqueSlotIdentifier slotId, uint cubes, uint garageSlot)
    {
        roomMode = slotId;
        isPrivate = cubes;
        playerCount = garageSlot;
    }

    public UniqueSlotIdentifier roomMode;
    public uint isPrivate;
    public uint playerCount;
}
