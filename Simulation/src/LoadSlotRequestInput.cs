/// <summary>
/// Names the garage slot whose stored state a slot-state request reads.
/// </summary>
internal sealed class LoadSlotRequestInput
{
    /// <summary>The slot's unique id.</summary>
    public UniqueSlotIdentifier slotId;
}
