/// <summary>
/// Pairs a uint timestamp with an active flag, both public fields filled by the constructor.
/// </summary>
internal sealed class GarageSlotRequestData
{
    public uint Timestamp;
    public bool IsActive;

    public GarageSlotRequestData(uint timestamp, bool isActive)
    {
        Timestamp = timestamp;
        IsActive  = isActive;
    }
}
