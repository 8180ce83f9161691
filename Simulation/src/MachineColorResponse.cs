/// <summary>
/// The robot colours to save for a garage slot.
/// </summary>
internal sealed class MachineColorResponse
{
    public MachineColorResponse(uint garageSlot, byte[] colorMap)
    {
        qkr = garageSlot;
        qks = colorMap;
    }

    /// <summary>The garage slot.</summary>
    public uint qkr;

    /// <summary>The compressed colour map.</summary>
    public byte[] qks;
}
