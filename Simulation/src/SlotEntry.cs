/// <summary>
/// Pairs a unique slot identifier with an unsigned sequence number.
/// </summary>
internal sealed class SlotEntry
{
	public UniqueSlotIdentifier slotId;

	public uint sequence;
}
