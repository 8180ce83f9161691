/// <summary>
/// Immutable pairing of a label with a queue status.
/// </summary>
struct OfferEntry
{
    public readonly string                  Label;
    public readonly QueueSlot.QueueStatus   Payload;

    public OfferEntry(string label, QueueSlot.QueueStatus payload)
    {
        Label   = label;
        Payload = payload;
    }
}
